/*
 * General info dialog with a text, up to two buttons built from a prefab in Awake, and an optional
 * "don't show again" panel stored in the game options. It also has an optional princess figure and
 * an exit action that runs whenever the dialog is closed. Configure must run after Awake, since it
 * sets up the buttons created there.
 */
using Passage.Assets.Scripts.GameManagment.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiInfoContentBehavior : UiContentBehavior
    {
        public Text Text;
        public RectTransform Buttons;
        public Image Image;
        public GameObject DontShowAgainPanel;
        public GameObject Princess;
        public GameObject ButtonPrefab;

        private UiButtonBehavior _button1;
        private UiButtonBehavior _button2;

        private ModalWindowDontShowAgainType? _dontShowAgainType;
        private IUiAction _exitAction;
        private bool _dontShowAgain;

        public override string Name { get { return "Info"; } }

        /// <summary>
        /// Set to true, it stores the dialog as hidden in the options for the configured window
        /// type. The flag is not reset by Configure, so its value carries over when the same
        /// instance is reconfigured.
        /// </summary>
        public bool DontShowAgain
        {
            get { return _dontShowAgain; }
            set
            {
                // An unchanged value writes nothing to the options.
                if (_dontShowAgain == value) { return; }
                _dontShowAgain = value;
                // With no window type configured, the flag changes only locally.
                if (_dontShowAgainType != null)
                {
                    Game.Options.SetModalWindowShow(_dontShowAgainType.Value, !value);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _button1 = CreateButton();
            _button2 = CreateButton();
        }

        private UiButtonBehavior CreateButton()
        {
            var button = Instantiate(ButtonPrefab);
            button.transform.SetParent(Buttons, false);
            return button.GetComponent<UiButtonBehavior>();
        }

        public void Configure(UiInfoContentConfiguration configuration)
        {
            Text.text = configuration.Text;
            ConfigureButton(_button1, configuration.Button1Configuration);
            ConfigureButton(_button2, configuration.Button2Configuration);
            // The image is always hidden here; no configuration field turns it on.
            Image.gameObject.SetActive(false);
            _dontShowAgainType = configuration.DontShowAgainType;
            // The panel is shown only when the configuration names a window type for the flag to
            // be saved under.
            DontShowAgainPanel.SetActive(_dontShowAgainType != null);
            _exitAction = configuration.ExitAction;
            Princess.SetActive(configuration.ShowPrincess);
        }

        public override void Close()
        {
            if (_exitAction != null)
            {
                // The exit action gets null instead of this window, so it must not depend on the
                // UI argument.
                _exitAction.Execute(null);
            }
            base.Close();
        }

        private void ConfigureButton(UiButtonBehavior button, UiContentButtonConfiguration configuration)
        {
            // A null configuration hides that button, so a dialog can have zero, one or two
            // buttons.
            var showButton = configuration != null;
            button.gameObject.SetActive(showButton);
            if (showButton)
            {
                button.Configure(this, configuration.Text, configuration.Style, configuration.Action);
            }
        }
    }
}
