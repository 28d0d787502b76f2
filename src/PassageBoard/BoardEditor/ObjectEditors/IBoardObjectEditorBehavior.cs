/*
 * Editor UI for one board object: set the target, reload its info, or revert changes and get a
 * board object back.
 */
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public interface IBoardObjectEditorBehavior : IUiObject
    {
        void SetBoardObjectEdit(IBoardObject boardObjectInEditMode);

        IBoardObject RevertChanges();

        void ReloadInfo();
    }
}
