/*
 * Cannon tower editor that reuses the generic tower editor behavior unchanged.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class CannonTowerBoardObjectEditorBehavior : TowerBoardObjectEditorBehavior<CannonTowerBoardObjectBehavior>
    {}
}
