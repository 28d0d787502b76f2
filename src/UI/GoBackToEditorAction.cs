/*
 * Returns from a level run to the editor: it hides the dialog if one is given, shows the editor
 * menu with no parent, then raises a request to stop the level while leaving it alive.
 */
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.EditorMenu;

namespace Passage.Assets.Scripts.UI
{
    public class GoBackToEditorAction : IUiAction
    {
        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            if (ui != null)
            {
                Ui.HideUiObject(ui);
            }            

            var editorMenuUI = Ui.EditorMenuUi;
            Ui.ShowUiObject(editorMenuUI, null);

            BoardEditorManagementEventAggregator.Instance.RaiseStopAndLeaveAliveLevelRequested();
        }
    }
}
