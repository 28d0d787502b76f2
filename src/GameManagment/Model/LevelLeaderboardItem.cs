/*
 * One row of a level leaderboard: the player's id, name, picture link and score.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public class LevelLeaderboardItem
    {
        public string PlayerId { get; set; }
        public string Name { get; set; }
        public string PictureUrl { get; set; }
        public int Score { get; set; }
    }
}
