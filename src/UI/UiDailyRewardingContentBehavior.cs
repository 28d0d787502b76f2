/*
 * Daily reward popup showing the reward value and its multiplier. It wires a claim button and a
 * double-reward button, each given its own action for the same reward.
 */
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiDailyRewardingContentBehavior : UiContentBehavior
    {
        private DailyReward _dailyReward;

        public Text value;
        public Text multiplier;
        public UiButtonBehavior claimUiButton;
        public UiButtonBehavior doubleUiButton;

        public override string Name { get { return "DailyRewarding"; } }

        public void Initialize(DailyReward dailyReward)
        {
            _dailyReward = dailyReward;
            value.text = _dailyReward.Value.ToString();
            // A multiplier of 3 is shown as "x3".
            multiplier.text = string.Format("x{0}", _dailyReward.Multiplier);
            claimUiButton.Configure(this, Texts.UI_Claim, ButtonStyle.RectGreen, new ClaimDailyRewardUiAction(dailyReward));
            doubleUiButton.Configure(this, Texts.UI_DoubleReward, ButtonStyle.RectOrange, new DoubleDailyRewardUiAction(dailyReward));
            // Video availability is checked only here, so the double button keeps this visibility
            // until Initialize runs again.
            doubleUiButton.gameObject.SetActive(Game.Advertisement.IsRewardedVideoAvailable());
        }
    }
}
