/*
 * Declares per-level leaderboards looked up by level id. Changes are raised through
 * OnLevelLeaderboardChanged, and one call lists the level ids due for update.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelLeaderboardManager
    {
        event EventHandler<EventArgs<LevelLeaderboard>> OnLevelLeaderboardChanged;
        LevelLeaderboard GetOfflineLevelLeaderboard(string levelId);
        string[] GetLevelIdsForLeaderboardUpdate();
    }
}
