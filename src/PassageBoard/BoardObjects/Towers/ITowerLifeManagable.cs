using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    /// <summary>
    /// What TowerLifeManager needs of a tower to burn it down and remove it from the board and from
    /// its SyncUpdater.
    /// </summary>
    public interface ITowerLifeManagable : IBoardObject, ITransformOwner, ISyncUpdaterOwner, IBoardObjectDestroyable, ISyncUpdatable, ICollapsibleTower
    {
    }
}
