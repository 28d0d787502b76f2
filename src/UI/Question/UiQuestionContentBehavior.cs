using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.Question
{
    /// <summary>
    /// Question dialog with one answer button that shows its price.
    /// </summary>
    public class UiQuestionContentBehavior : UiContentBehavior
    {
        public Text Text;
        public RectTransform Buttons;
        public GameObject ButtonPrefab;

        private UiButtonBehavior _button;
        private UnityAction _exitAction;

        public override string Name { get { return "Question"; } }

        protected override void Awake()
        {
            base.Awake();
            var button = Instantiate(ButtonPrefab);
            button.transform.SetParent(Buttons, false);
            _button = button.GetComponent<UiButtonBehavior>();
        }

        public void Configure(UiQuestionContentConfig configuration)
        {
            Text.text = configuration.Text;
            UiContentButtonConfiguration button = configuration.ButtonConfiguration;
            _button.Configure(this, button.Text, button.Style, button.Action, button.Cost);
            _exitAction = configuration.ExitAction;
        }

        /// <summary>
        /// Closing the dialog (its close button) runs the exit action; a button's action that hides
        /// the dialog does not.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_exitAction != null)
            {
                _exitAction();
            }
        }
    }
}
