/*
 * Fills a sell dialog with localized texts, the given coin value and a single action button. Awake
 * creates the button from the prefab under Buttons, and Configure then sets the texts and passes
 * the button configuration through, so Configure relies on Awake having run first.
 */
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.Question
{
    /// <summary>
    /// Asks whether to remove an object from the maze, showing the coins its sale gives back.
    /// </summary>
    public class UiSellQuestionContentBehaviour : UiContentBehavior
    {
        public Text Text;
        public Text SellValueText;
        public Text CostText;
        public RectTransform Buttons;
        public GameObject ButtonPrefab;

        private UiButtonBehavior _button;

        public override string Name { get { return "SellQuestion"; } }

        protected override void Awake()
        {
            base.Awake();
            var button = Instantiate(ButtonPrefab);
            // Passing false keeps the prefab's local layout rather than its world position inside
            // the Buttons container.
            button.transform.SetParent(Buttons, false);
            _button = button.GetComponent<UiButtonBehavior>();
        }

        public void Configure(UiContentButtonConfiguration buttonConfiguration, int cost)
        {
            Text.text = Texts.UI_Sell_RemoveObject;
            SellValueText.text = Texts.Ui_SellValue;
            // The value shown is the number passed in, written as a plain integer.
            CostText.text = cost.ToString();
            // The dialog itself is passed as the button's owner, and the cost in the button
            // configuration is forwarded apart from the displayed cost.
            _button.Configure(this, buttonConfiguration.Text, buttonConfiguration.Style, buttonConfiguration.Action,
                buttonConfiguration.Cost);
        }
    }
}
