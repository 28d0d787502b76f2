/*
 * Declares how achievements are recorded, with one call for each milestone and one that takes a
 * world number. GetAchievementsAsync returns nothing, so the list arrives through
 * OnGetAchievement.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IAchievementManager
    {
        event EventHandler<EventArgs<List<Achievement>>> OnGetAchievement;

        void AchieveFirstOfflineLevelWin();
        void AchieveFirstBuildedMaze();
        void AchieveFirstCustomization();
        void AchieveFirstOnlineLevelWin();
        void AchieveRescuedPrincess();
        void AchieveWorldCompleted(int worldNumber);
        void GetAchievementsAsync();
    }
}
