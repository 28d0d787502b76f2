/*
 * Castle properties, grouped by blank lines into vault, board, energy and door settings, numbered
 * zero to five.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum CastlePropertyType
    {
        VaultCapacity = 0,
        VaultRegenerationTime = 1,
        
        BoardSize = 2,
        BoardObjectCount = 3,
        
        Energy = 4,

        Doors = 5
    }
}
