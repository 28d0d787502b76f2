using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    /// <summary>
    /// What CreatureLifeManager needs of a creature to let it die: leave debris, end its life,
    /// clear its grouping properties, destroy it and stop its sync updates.
    /// </summary>
    public interface ICreatureLifeManagable : IBoardObject, ITransformOwner, ISyncUpdaterOwner, IBoardObjectDestroyable, ISyncUpdatable
    {
    }
}
