/*
 * Approves an edited maze for testing: it hides the calling dialog and a second panel given at
 * construction, each only when not null, then raises the approve request on the board editor event
 * aggregator.
 */
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{ 
    public class TestPlayerMazeAction : IUiAction
    {
        private IUiObject _uiToHide;

        public TestPlayerMazeAction(IUiObject uiToHide)
        {
            _uiToHide = uiToHide;
        }

        public UiManager Ui { get { return UiManager.Instance; } }
        
        public void Execute(IUiObject ui)
        {
            if (ui != null)
            {
                Ui.HideUiObject(ui);
            }

			if (_uiToHide != null)
            {
                Ui.HideUiObject(_uiToHide);
            }


            BoardEditorManagementEventAggregator.Instance.RaiseApproveEditedLevelRequested();
        }
    }
}
