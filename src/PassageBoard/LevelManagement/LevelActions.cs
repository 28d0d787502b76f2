/*
 * Reports a failed level according to the loader's current level type. Offline levels send a
 * level-aborted analytics event with the level number. Online levels send a challenge-aborted
 * event and a fail request to the server. Other level types do nothing.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
    public static class LevelActions
    {
        private static GameManager Game { get { return GameManager.Instance; } }

        public static void LevelFailedAction()
        {
            var loaderType = LevelLoader.Instance.LevelType;

            switch (loaderType)
            {
                case PassageBoard.LevelManagement.Model.LevelType.Offline:
                    // The as casts give null when the current info has another type, and the step
                    // that needs that info is then skipped.
                    var offlineLevelInfo = (LevelLoader.Instance.CurrentLevelInfo as OfflineLevelInfo);
                    if (offlineLevelInfo != null)
                    {
                        Game.Analytics.LevelAbortedEvent(offlineLevelInfo.Level.Number);
                    }
                    break;
                case PassageBoard.LevelManagement.Model.LevelType.Online:
                    // Sent before the info check, so it fires even when the server request is
                    // skipped.
                    Game.Analytics.ChallengeAbortedEvent();
                    var onlineLevelInfo = (LevelLoader.Instance.CurrentLevelInfo as OnlineLevelInfo);
                    if (onlineLevelInfo != null)
                    {
                        Game.Server.FailOnlineLevel(new FailOnlineLevelRequest(onlineLevelInfo.Player.SummaryFriendData.Platform, onlineLevelInfo.PlaybackStreamId, onlineLevelInfo.NumberOfAttempts));
                    }
                    break;
            }
        }

    }
}
