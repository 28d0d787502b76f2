/*
 * Keeps track of which board-object editor UI is active and drives it through the shared
 * UiManager. A caller first sets the editor with SetActualBoardObjectEditor. Show then displays
 * it, binds the object being edited and reloads its fields. RevertChanges passes through to the
 * editor, and Disable clears it, which hides it.
 */
using Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    public class BoardEditorObjectConfigManager
    {
        private IBoardObjectEditorBehavior _actualBoardObjectEditor;
        private UiManager Ui { get { return UiManager.Instance; } }

        public IBoardObjectEditorBehavior ActualBoardObjectEditor
        {
            get { return _actualBoardObjectEditor; }
            // The old editor is hidden only when the value changes to null; swapping one editor
            // directly for another leaves the old one as it was.
            private set
            {
                if (value == null && _actualBoardObjectEditor != null)
                {
                    Ui.HideUiObject(_actualBoardObjectEditor);
                }

                _actualBoardObjectEditor = value;
            }
        }

        /// <summary>
        /// An editor must be set first. The UI is shown before the object is bound, and ReloadInfo
        /// runs last so it reads from the newly bound object.
        /// </summary>
        internal void Show(IBoardObject boardObjectInEditMode)
        {
            Ui.ShowUiObject(ActualBoardObjectEditor, null);

            ActualBoardObjectEditor.SetBoardObjectEdit(boardObjectInEditMode);
            ActualBoardObjectEditor.ReloadInfo();
        }

        internal IBoardObject RevertChanges()
        {
            return ActualBoardObjectEditor.RevertChanges();
        }
        internal void Disable()
        {
            ActualBoardObjectEditor = null;
        }

        internal void SetActualBoardObjectEditor(IBoardObjectEditorBehavior objectConfigUi)
        {
            ActualBoardObjectEditor = objectConfigUi;
        }
    }
}
