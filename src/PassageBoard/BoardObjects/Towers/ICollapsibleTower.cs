/*
 * Lets a tower report whether it can collapse.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public interface ICollapsibleTower
    {
        bool CanCollapse();
    }
}
