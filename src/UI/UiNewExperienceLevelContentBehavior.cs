/*
 * Window announcing a new experience level, with an optional button and a gem or coin reward.
 * Configure fills the level text and the reward line and stores the reward. OnShow then grants the
 * stored reward and plays the level-up sound, so Configure must run before the window is shown.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiNewExperienceLevelContentBehavior : UiContentBehavior
    {
        public Text Level;
        public Text RewardDesc;
        public RectTransform Button;
        public GameObject ButtonPrefab;
        public Image RewardIcon;
        public Sprite GemIcon;
        public Sprite CoinIcon;
        
        private int? _gemReward;
        private int? _coinReward;
        private UiButtonBehavior _button;
        
        public override string Name { get { return "NewExperienceLevel"; } }
        
        protected override void Awake()
        {
            // The base Awake runs first; then the button is built once and reused by every
            // Configure call.
            base.Awake();
            _button = CreateButton();
        }
        
        private UiButtonBehavior CreateButton()
        {
            var obj = Instantiate(ButtonPrefab);
            obj.transform.SetParent(Button, false);
            return obj.GetComponent<UiButtonBehavior>();
        }
        
        public void Configure(int expLevel, UiContentButtonConfiguration buttonConfiguration, int? gemReward, int? coinReward)
        {
            Level.text = expLevel.ToString();
            _gemReward = gemReward;
            _coinReward = coinReward;
            
            var hasButtonConfiguration = buttonConfiguration != null;
            _button.gameObject.SetActive(hasButtonConfiguration);
            
            if (hasButtonConfiguration)
            {
                _button.Configure(this, buttonConfiguration.Text, buttonConfiguration.Style, buttonConfiguration.Action);
            }
            
            // A gem reward takes precedence, so when both values are present only gems are shown.
            // With neither, the description and icon keep their previous content.
            if (gemReward.HasValue)
            {
                RewardDesc.text = string.Format(Texts.UI_LevelPromotedReward, gemReward.Value);
                RewardIcon.sprite = GemIcon;
            }
            else if (coinReward.HasValue)
            {
                RewardDesc.text = string.Format(Texts.UI_LevelPromotedReward, coinReward.Value);
                RewardIcon.sprite = CoinIcon;                
            }
        }


        public override void OnShow ()
        {
        	base.OnShow ();
            
            // The grant follows the same precedence as Configure, so the reward shown and the
            // reward given always match; it is tagged as an experience reward.
            if (_gemReward.HasValue)
            {
                Game.Store.GiveGems(_gemReward.Value, ResourceItemType.Experience, "experience");
            }
            else if (_coinReward.HasValue)
            {
                Game.Store.GiveCoins(_coinReward.Value, ResourceItemType.Experience, "experience");
            }
            
            SoundController.Instance.PlayNewExperienceLevel();
        }
    }
}
