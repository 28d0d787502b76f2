/*
 * Subscribes in its constructor to level, princess, shop and server events and forwards each one
 * to the matching report call on the achievement manager. It keeps no reference to the event
 * sources; only the achievement manager is stored.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class AchievementDispatcher
    {
        private readonly IAchievementManager _achievementManager;

        public AchievementDispatcher(IAchievementManager achievementManager, ILevelManager levelManager, IPrincessManager princessManager, IPlayerCustomizationShopManager playerCustomizationShopManager, IServerManager serverManager)
        {
            _achievementManager = achievementManager;

            levelManager.OnLevelCompleted += OnLevelCompletedHandler;
            princessManager.OnWakeUpSleepingPrincess += OnWakeUpSleepingPrincessHandler;
            playerCustomizationShopManager.OnPlayerCustomizationChanged += OnPlayerCustomizationChangedHandler;
            serverManager.OnSavedOnlineLevel += OnSavedOnlineLevelHandler;
            serverManager.OnCompletedFakeOnlineLevel += OnCompleteFakeOnlineLevelHandler;
        }

        private void OnLevelCompletedHandler(object sender, EventArgs<ILevel> e)
        {
            // Both checks require IsCompleted, and they are independent, so one completion can
            // report both achievements if both conditions hold.
            if (e.Data.Number == 1 && e.Data.IsCompleted)
            {
                _achievementManager.AchieveFirstOfflineLevelWin();
            }
            // A level number divisible by NumberOfLevelsInWorld counts as completing the world
            // given by the level's own WorldNumber. A world number outside 1–6 makes
            // AchievementManager throw inside this handler.
            if ((e.Data.Number % LevelManager.NumberOfLevelsInWorld) == 0 && e.Data.IsCompleted)
            {
                _achievementManager.AchieveWorldCompleted(e.Data.WorldNumber);
            }
        }

        private void OnWakeUpSleepingPrincessHandler(object sender, EventArgs e)
        {
            _achievementManager.AchieveRescuedPrincess();
        }

        private void OnPlayerCustomizationChangedHandler(object sender, EventArgs e)
        {
            _achievementManager.AchieveFirstCustomization();
        }

        private void OnSavedOnlineLevelHandler(object sender, ServerResponse<SaveOnlineLevelResponse> e)
        {
            _achievementManager.AchieveFirstBuildedMaze();
        }

        private void OnCompleteFakeOnlineLevelHandler(object sender, ServerResponse<CompleteFakeOnlineLevelResponse> e)
        {
            _achievementManager.AchieveFirstOnlineLevelWin();
        }
    }
}
