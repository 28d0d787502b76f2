/*
 * Content for the level-approved dialog. Awake creates one button from ButtonPrefab under Buttons.
 * Configure later wires that button, or hides it when the configuration is null, and stores an
 * exit action. Closing runs that exit action before the base close.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.UI.EditorMenu
{
    public class UiLevelApprovedContentBehavior : UiContentBehavior
    {
        public RectTransform Buttons;
        public GameObject ButtonPrefab;

        private UiButtonBehavior _button;
        private IUiAction _exitAction;

        public override string Name
        {
            get { return "LevelApproved"; }
        }

        protected override void Awake()
        {
            base.Awake();
            _button = CreateButton();
        }

        public void Configure(UiContentButtonConfiguration uiContentButtonConfiguration, GoBackToEditorAction exitAction)
        {
            ConfigureButton(_button, uiContentButtonConfiguration);
            _exitAction = exitAction;
        }

        public override void Close()
        {
            // If Configure was never called, the action is null and Close does only the base
            // close.
            if (_exitAction != null)
            {
                _exitAction.Execute(null);
            }
            base.Close();
        }

        private UiButtonBehavior CreateButton()
        {
            var go = Instantiate(ButtonPrefab);
            go.transform.SetParent(Buttons, false);
            return go.GetComponent<UiButtonBehavior>();
        }

        private void ConfigureButton(UiButtonBehavior button, UiContentButtonConfiguration configuration)
        {
            var active = configuration != null;
            button.gameObject.SetActive(active);
            if (active)
            {
                button.Configure(this, configuration.Text, configuration.Style, configuration.Action);
            }
        }
    }
}
