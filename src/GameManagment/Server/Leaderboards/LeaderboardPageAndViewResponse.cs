/*
 * Pairs two LeaderboardResponse values, a page and a view, held in public fields rather than
 * properties.
 */
namespace Passage.Assets.Scripts.GameManagment.Server.Leaderboards
{
    public class LeaderboardPageAndViewResponse
    {
        [FullSerializer.fsProperty("page")]
        public LeaderboardResponse Page;

        [FullSerializer.fsProperty("view")]
        public LeaderboardResponse View;
    }
}
