/*
 * One leaderboard: its id, a reported size and the array of rows, where LeaderboardSize is its own
 * key and is not tied to Leaderboard.Length.
 */
namespace Passage.Assets.Scripts.GameManagment.Server.Leaderboards
{
    public class LeaderboardResponse
    {
        public LeaderboardResponse()
        {
        }

        [FullSerializer.fsProperty("leaderboardId")]
        public string LeaderboardId { get; set; }

        [FullSerializer.fsProperty("leaderboardSize")]
        public int LeaderboardSize { get; set; }

        [FullSerializer.fsProperty("leaderboard")]
        public LeaderboardItem[] Leaderboard { get; set; }
    }
}
