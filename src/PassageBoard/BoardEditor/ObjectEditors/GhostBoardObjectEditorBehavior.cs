/*
 * Enemy speed editor bound to ghost objects, with no members of its own.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class GhostBoardObjectEditorBehavior : EnemyBoardObjectEditorBehavior<GhostBoardObjectBehavior>
    {
    }
}
