/*
 * Tower editor bound to laser tower objects, adding no members of its own.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class LaserTowerBoardObjectEditorBehavior : TowerBoardObjectEditorBehavior<LaserTowerBoardObjectBehavior>
    {
    }
}
