using System.Collections.Generic;

namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// The best results of one campaign level, best first.
    /// </summary>
    public class LevelLeaderboard
    {
        public LevelLeaderboard()
        {
            Items = new List<LevelLeaderboardItem>();
        }

        public string LevelId { get; set; }

        public List<LevelLeaderboardItem> Items { get; set; }
    }
}
