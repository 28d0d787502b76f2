/*
 * Button action that offers a doubled daily reward in exchange for watching a rewarded video.
 * Execute remembers the window, subscribes to the advertisement's finished event and starts the
 * video. The handler then grants the doubled reward and closes that window, but only when the
 * video reports success.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class DoubleDailyRewardUiAction : IUiAction
    {
        private readonly DailyReward _dailyReward;
        private IUiObject _ui;

        public DoubleDailyRewardUiAction(DailyReward dailyReward)
        {
            _dailyReward = dailyReward;
        }

        public void Execute(IUiObject ui)
        {
            _ui = ui;
            GameManager.Instance.Advertisement.OnRewarderVideoFinished += Game_Advertisement_OnRewarderVideoFinished;
            GameManager.Instance.Advertisement.ShowRewardedVideo();
        }

        private void Game_Advertisement_OnRewarderVideoFinished(object sender, EventArgs<bool> e)
        {
            // Unsubscribing first means each Execute is answered by exactly one finished event.
            GameManager.Instance.Advertisement.OnRewarderVideoFinished -= Game_Advertisement_OnRewarderVideoFinished;
            // When the video fails, nothing is granted and the window stays open, so the player
            // can still press claim.
            if (e.Data)
            {
                GameManager.Instance.DailyRewarding.DoubleReward(_dailyReward);
                UiManager.Instance.HideUiObject(_ui);
            }
        }
    }
}
