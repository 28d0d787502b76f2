/*
 * Declares leaderboard loading, whose result arrives through OnLeaderboardsLoaded or
 * OnLeaderboardsFailed. The player's scores come back as a jagged int array.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILeaderboardManager
    {
        event EventHandler<GetLeaderboardsEventArgs> OnLeaderboardsLoaded;
        event EventHandler<EventArgs> OnLeaderboardsFailed;

        void Initialize();
        void ForceRefreshFromServerNextTime();
        void GetLeaderboards(bool forceRefresh);
        int MonthlyBestAttackScore();
        int[][] PlayerLeaderboardsScores();
    }
}
