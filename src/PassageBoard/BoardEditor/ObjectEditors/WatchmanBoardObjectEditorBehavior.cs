using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UI.PassageEditorTool.BoardEditor.ObjectEditors;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    /// <summary>
    /// Watchman uses only the shared enemy editor and has no extra controls.
    /// </summary>
    public class WatchmanBoardObjectEditorBehavior : EnemyBoardObjectEditorBehavior<WatchmanBoardObjectBehavior>
    {

    }
}
