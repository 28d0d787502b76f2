/*
 * Settings passed to UiInfoContentBehavior.Configure. Only the text is required; by default there
 * are no buttons, no "don't show again" option, no exit action, and the princess is hidden. The
 * exit action and princess flag can be set only through the constructor.
 */
using Passage.Assets.Scripts.GameManagment.Enums;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    public class UiInfoContentConfiguration
    {
        public UiInfoContentConfiguration(string text, 
            UiContentButtonConfiguration button1Configuration = null, 
            UiContentButtonConfiguration button2Configuration = null, 
            ModalWindowDontShowAgainType? dontShowAgainType = null,
            IUiAction exitAction = null,
            bool showPrincess = false)
        {
            Text = text;
            Button1Configuration = button1Configuration;
            Button2Configuration = button2Configuration;
            // A null value hides the dialog's "don't show again" panel and keeps the flag from
            // being saved.
            DontShowAgainType = dontShowAgainType;
            // Runs on every close of the dialog, however it is closed.
            ExitAction = exitAction;
            ShowPrincess = showPrincess;
        }

        public string Text { get; set; }
        public UiContentButtonConfiguration Button1Configuration { get; set; }
        public UiContentButtonConfiguration Button2Configuration { get; set; }
        public ModalWindowDontShowAgainType? DontShowAgainType { get; set; }
        public IUiAction ExitAction { get; private set; }
        public bool ShowPrincess { get; private set; }
    }
}
