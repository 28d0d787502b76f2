/*
 * Builds a leaderboard query from eight per-board flags, paging bounds, view-window counts and a
 * platform string.
 */
namespace Passage.Assets.Scripts.GameManagment.Server.Leaderboards
{
    public class GetLeaderboardsRequest
    {
        public GetLeaderboardsRequest(bool getAttackNeverLeaderboard, bool getAttackMonthlyLeaderboard, bool getAttackWeeklyLeaderboard, bool getAttackDailyLeaderboard, bool getDefenseNeverLeaderboard, bool getDefenseMonthlyLeaderboard, bool getDefenseWeeklyLeaderboard, bool getDefenseDailyLeaderboard, int viewBeforeCount, int viewAfterCount, int pageStartIndex, int pageEndIndex, string platform)
        {
            // Packs the flags into two rows, attack first and defense second, each in the order
            // never, an always-false slot, monthly, weekly, daily. For example,
            // getDefenseWeeklyLeaderboard = true sets LoadInfo[1][3]. Once serialized, a flag's
            // position is its only label, so reordering a row changes what is requested.
            LoadInfo = new bool[][]
            {
                new bool[]{getAttackNeverLeaderboard, false, getAttackMonthlyLeaderboard, getAttackWeeklyLeaderboard, getAttackDailyLeaderboard},
                new bool[]{getDefenseNeverLeaderboard, false, getDefenseMonthlyLeaderboard, getDefenseWeeklyLeaderboard, getDefenseDailyLeaderboard},
            };
            // The four counts and indexes are stored unchecked; nothing here requires
            // PageStartIndex to be at most PageEndIndex or the counts to be non-negative.
            PageStartIndex = pageStartIndex;
            PageEndIndex = pageEndIndex;
            ViewBeforeCount = viewBeforeCount;
            ViewAfterCount = viewAfterCount;
            Platform = platform;
        }

        [FullSerializer.fsProperty("loadInfo")]
        public bool[][] LoadInfo { get; set; }
        [FullSerializer.fsProperty("pageStartIndex")]
        public int PageStartIndex { get; set; }
        [FullSerializer.fsProperty("pageEndIndex")]
        public int PageEndIndex { get; set; }
        [FullSerializer.fsProperty("viewBeforeCount")]
        public int ViewBeforeCount { get; set; }
        [FullSerializer.fsProperty("viewAfterCount")]
        public int ViewAfterCount { get; set; }
        [FullSerializer.fsProperty("platform")]
        public string Platform { get; set; }
    }
}
