/*
 * Button action that pays out its stored daily reward through the game's daily rewarding service,
 * then hides the UI object passed to Execute.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class ClaimDailyRewardUiAction : IUiAction
    {
        private readonly DailyReward _dailyReward;

        public ClaimDailyRewardUiAction(DailyReward dailyReward)
        {
            _dailyReward = dailyReward;
        }

        public void Execute(IUiObject ui)
        {
            // The reward is paid before the window is hidden, so it closes only once this call has
            // returned.
            GameManager.Instance.DailyRewarding.Reward(_dailyReward);
            UiManager.Instance.HideUiObject(ui);
        }
    }
}
