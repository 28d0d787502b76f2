/*
 * Ways a board object can die, with None for no death.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public enum DeathType
    {
        None,
        Default,
        DropIntoHole,
        ClashWithCreature,
        ElectricShock,
        Burn,
    }
}
