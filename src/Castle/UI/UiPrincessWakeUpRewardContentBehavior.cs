/*
 * Fills a reward popup with the text and icon for one princess wake-up reward, and hosts one
 * optional action button. Awake creates the button once from ButtonPrefab inside the Button
 * container, and every later Configure call reuses it. Configure first shows or hides that button,
 * then picks a branch by reward type. Coin, gem and maze-element rewards show the single
 * RewardIcon with a sprite. Wardrobe rewards hide that icon and show the layered wardrobe icon
 * instead. Configure reads _button, so Awake must have run first.
 */
using Foundation;
using Passage.Assets.Scripts.CommonLogic;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.ResourcesLoading;
using Passage.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.Castle.UI.Wardrobe;

namespace Passage.Assets.Scripts.Castle.UI
{
    public class UiPrincessWakeUpRewardContentBehavior : UiContentBehavior
    {
        public Text RewardInfo;
        /// <summary>
        /// Sprites swapped into RewardIcon for hard-coin and soft-coin rewards respectively.
        /// </summary>
        public Sprite GemIcon;
        public Sprite CoinIcon;
        public Image RewardIcon;
        public GameObject WardrobeIcon;
        public WardrobeElementIconBehavior WardrobeElementIconBehavior;
        /// <summary>
        /// Container that the instantiated button prefab is parented to.
        /// </summary>
        public RectTransform Button;
        public GameObject ButtonPrefab;

        private UiButtonBehavior _button;

        public override string Name { get { return "PrincessWakeUpReward"; } }

        protected override void Awake()
        {
            base.Awake();
            // Creating the button here gives one button per content instance, which every
            // Configure call reconfigures rather than recreates.
            _button = CreateButton();
        }

        private UiButtonBehavior CreateButton()
        {
            var buttonGameObject = Instantiate(ButtonPrefab);
            // Passing false keeps the prefab's local layout relative to the container instead of
            // preserving its world position.
            buttonGameObject.transform.SetParent(Button, false);
            return buttonGameObject.GetComponent<UiButtonBehavior>();
        }

        public void Configure(IPrincessWakeUpReward reward, UiContentButtonConfiguration buttonConfiguration)
        {
            // A null configuration hides the button; otherwise it is set up with this content as
            // its owner plus the configured text, style and action.
            bool buttonConfigurationExists = buttonConfiguration != null;
            _button.gameObject.SetActive(buttonConfigurationExists);

            if (buttonConfigurationExists)
            {
                _button.Configure(this, buttonConfiguration.Text, buttonConfiguration.Style, buttonConfiguration.Action);
            }

            // Each case casts reward to the concrete class matching its Type. A Type outside these
            // four cases leaves text and icons as the previous Configure left them.
            switch (reward.Type)
            {
                case PrincessWakeUpRewardType.SoftCoins:
                    {
                        var softReward = (SoftCoinsPrincessWakeUpReward) reward;
                        // string.Format inserts the reward's Value into the localized format text.
                        RewardInfo.text = string.Format(Texts.UI_PrincessReward_Coins, softReward.Value);
                        WardrobeIcon.SetActive(false);
                        RewardIcon.gameObject.SetActive(true);
                        RewardIcon.sprite = CoinIcon;
                    }
                    break;
                case PrincessWakeUpRewardType.HardCoins:
                    {
                        var hardReward = (HardCoinsPrincessWakeUpReward) reward;
                        RewardInfo.text = string.Format(Texts.UI_PrincessReward_Gems, hardReward.Value);
                        WardrobeIcon.SetActive(false);
                        RewardIcon.gameObject.SetActive(true);
                        RewardIcon.sprite = GemIcon;
                    }
                    break;
                case PrincessWakeUpRewardType.MazeElement:
                    {
                        var tileReward = (MazeElementPrincessWakeUpReward)reward;
                        RewardInfo.text = LocalizationService.Instance.Get("UI.PrincessReward.BoardExpand");
                        WardrobeIcon.SetActive(false);
                        RewardIcon.gameObject.SetActive(true);
                        // The sprite is picked by name from the sprites loaded at this resource
                        // path, using the name SpriteHelper derives from the maze element's Name.
                        RewardIcon.sprite = SpritesSource.GetAll("Sprites/PassageBoard/Editor")[SpriteHelper.GetSpriteNameForObject(tileReward.MazeElement.Name)];
                    }
                    break;
                case PrincessWakeUpRewardType.WardrobeElement:
                    {
                        var wardobeElementReward = (WardrobeElementPrincessWakeUpReward)reward;
                        RewardInfo.text = Texts.UI_PrincessReward_WardrobeElement;
                        WardrobeIcon.SetActive(true);
                        RewardIcon.gameObject.SetActive(false);
                        // A one-element array is passed, so the layered icon shows just this
                        // reward's item.
                        WardrobeElementIconBehavior.SetImageLayers(new[] { wardobeElementReward.WardrobeElement });
                    }
                    break;
            }
        }
    }
}
