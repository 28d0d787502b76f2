/*
 * Wraps any delegate as a dialog action: the delegate runs first, then the dialog is hidden
 * through UiManager, and either step is skipped when its value is null.
 */
using Assets.Scripts.UI;
using System;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class ExecuteAction : IUiAction
    {
        private Action _action;

        public ExecuteAction(Action action)
        {
            _action = action;
        }

        public UiManager Ui { get { return UiManager.Instance; } }
        
        public void Execute(IUiObject ui)
        {
            if (_action != null)
            {
                _action();
            }

            if (ui != null)
            {
                Ui.HideUiObject(ui);
            }
        }
    }
}
