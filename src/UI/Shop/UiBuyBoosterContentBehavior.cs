/*
 * Content window that sells one booster. Awake builds its single action button from a prefab.
 * Configure fills in the booster's icon, localized title and description, takes the price from the
 * level booster service, and shows or hides the button. Configure relies on the button made in
 * Awake, so it must run after Awake.
 */
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.Shop
{
    public class UiBuyBoosterContentBehavior : UiContentBehavior
    {
        /// <summary>
        /// Inspector-assigned sprites, one per booster type handled in Configure.
        /// </summary>
        public Sprite GhostBooster;
        public Sprite DoubleEnergyBooster;
        public Sprite DoubleCoinsBooster;
        public Image BoosterIcon;
        public Text Title;
        public Text Description;
        public Text Price;
        public RectTransform Button;
        public UiButtonBehavior ButtonPrefab;

        private UiButtonBehavior _button;

        public override string Name { get { return "BuyBooster"; } }

        protected override void Awake()
        {
            base.Awake();
            _button = CreateButton();
        }

        public void Configure(BoosterTypes boosterType, UiContentButtonConfiguration buttonConfiguration)
        {
            // A booster type not listed here keeps whatever icon and texts the window showed
            // before.
            switch (boosterType)
            {
                case BoosterTypes.Ghost :
                    BoosterIcon.sprite = GhostBooster;
                    Title.text = Texts.UI_GhostBoost_Title;
                    Description.text = Texts.UI_GhostBoost_Desc;
                    break;
                case BoosterTypes.DoubleEnergy:
                    BoosterIcon.sprite = DoubleEnergyBooster;
                    Title.text = Texts.UI_DoubleEnergyBoost_Title;
                    Description.text = Texts.UI_DoubleEnergyBoost_Desc;
                    break;
                case BoosterTypes.DoubleCoins:
                    BoosterIcon.sprite = DoubleCoinsBooster;
                    Title.text = Texts.UI_DoubleCoinsBoost_Title;
                    Description.text = Texts.UI_DoubleCoinsBoost_Desc;
                    break;
            }
            // Resizing to the sprite's native size stops the three differently sized icons from
            // being stretched to one frame.
            BoosterIcon.SetNativeSize();
            // The price shown is the booster service's current number, converted to text at
            // configuration time only.
            Price.text = Game.LevelBooster.GetBoosterPrice(boosterType).ToString();
            ConfigureButton(buttonConfiguration);
        }

        private UiButtonBehavior CreateButton()
        {
            var button = Instantiate(ButtonPrefab);
            button.transform.SetParent(Button, false);
            return button.GetComponent<UiButtonBehavior>();
        }

        private void ConfigureButton(UiContentButtonConfiguration configuration)
        {
            // A null configuration means the window has no button; it is hidden rather than left
            // with an old action.
            var showButton = configuration != null;
            _button.gameObject.SetActive(showButton);
            if (showButton)
            {
                _button.Configure(this, configuration.Text, configuration.Style, configuration.Action, null);
            }
        }
    }
}
