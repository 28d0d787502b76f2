/*
 * ButtonSprite pairs a button style with a sprite so Inspector entries can be set per style.
 * UiButtonBehavior turns those entries into an array indexed by style on Awake. Configure then
 * sets the label, the style's sprite, the click action and an optional cost label with a coin or
 * gem icon. A click passes the configured UI object to the action.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    [Serializable]
    public class ButtonSprite
    {
        public ButtonStyle Style;
        public Sprite Sprite;
    }

    public class UiButtonBehavior : MonoBehaviour
    {
        public Text Text;
        public Button Button;
        public ButtonSprite[] Sprites;

        public GameObject LabelPanel;
        public Text CostLabel;
        public GameObject GemIcon;
        public GameObject CoinIcon;

        /// <summary>
        /// Lookup array indexed by the ButtonStyle value, built from the Inspector list in Awake.
        /// </summary>
        private Sprite[] _sprites;

        private IUiObject UiObject { get; set; }
        private IUiAction Action { get; set; }

        private void Awake()
        {
            InitializeIndexableSprites();
            // The button runs the configured action when clicked.
            Button.onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            // Before Configure has set an action, a click does nothing.
            if (Action != null)
            {
                Action.Execute(UiObject);
            }
        }

        public void Configure(IUiObject uiObject, string text, ButtonStyle style, IUiAction action, CostByCurrency costInfo = null)
        {
            UiObject = uiObject;
            Text.text = text;

            // A style with no Inspector entry leaves a null slot, so the button shows no sprite;
            // SetNativeSize then resizes the image to the chosen sprite.
            Button.image.sprite = _sprites[(int)style];
            Button.image.SetNativeSize();

            Action = action;

            if (costInfo != null)
            {
                LabelPanel.SetActive(true);
                CostLabel.gameObject.SetActive(true);
                CostLabel.text = costInfo.Value.ToString();
            
                // Any other currency value leaves both icons as they were.
                switch (costInfo.Currency)
                {
                    case CostByCurrency.CostCurrency.Coins:
                        GemIcon.SetActive(false);
                        CoinIcon.SetActive(true);
                        break;
                    case CostByCurrency.CostCurrency.Gems:
                        GemIcon.SetActive(true);
                        CoinIcon.SetActive(false);
                        break;
                }
            }
            else if (LabelPanel != null)
            {
                // Hides a cost label left over from an earlier Configure; the null check allows
                // prefabs that have no label panel.
                LabelPanel.SetActive(false);
            }
        }

        private void InitializeIndexableSprites()
        {
            // Fixed at five slots, so every style used must cast to 0 through 4, or the index
            // throws. If two entries share a style, the later one wins.
            _sprites = new Sprite[5];
            for (int i = 0; i < Sprites.Length; ++i)
            {
                var buttonSprite = Sprites[i];
                _sprites[(int)buttonSprite.Style] = buttonSprite.Sprite;
            }
        }
    }
}
