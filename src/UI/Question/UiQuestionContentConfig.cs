using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI.Question
{
    /// <summary>
    /// A question with one answer button; the exit action runs when the dialog is closed without
    /// it.
    /// </summary>
    public class UiQuestionContentConfig
    {
        public UiQuestionContentConfig(string text, UiContentButtonConfiguration buttonConfiguration,
            UnityAction exitAction = null)
        {
            Text = text;
            ButtonConfiguration = buttonConfiguration;
            ExitAction = exitAction;
        }

        public string Text { get; private set; }
        public UiContentButtonConfiguration ButtonConfiguration { get; private set; }
        public UnityAction ExitAction { get; private set; }
    }
}
