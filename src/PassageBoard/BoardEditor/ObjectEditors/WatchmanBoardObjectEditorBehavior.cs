/*
 * Enemy editor for a watchman that uses the base enemy editor's behavior unchanged.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class WatchmanBoardObjectEditorBehavior : EnemyBoardObjectEditorBehavior<WatchmanBoardObjectBehavior>
    {

    }
}
