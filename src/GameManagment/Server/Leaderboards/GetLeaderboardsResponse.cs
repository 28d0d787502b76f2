/*
 * Receives leaderboards as a jagged array of page-and-view pairs under the key leaderboards.
 */
namespace Passage.Assets.Scripts.GameManagment.Server.Leaderboards
{
    public class GetLeaderboardsResponse
    {
        public GetLeaderboardsResponse()
        {
        }

        [FullSerializer.fsProperty("leaderboards")]
        public LeaderboardPageAndViewResponse[][] Leaderboards { get; set; }
    }
}
