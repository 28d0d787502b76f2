/*
 * Six player attributes, each pinned to an explicit number from zero to five.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum AttributeType
    {
        Life = 0,
        Vault = 1,
        PassageGround = 2,
        PassageActive = 3,
        Ammo = 4,
        Keys = 5
    }
}
