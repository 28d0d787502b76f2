using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Complete offline level response.
    /// </summary>
    public class CompleteOfflineLevelResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CompleteOfflineLevelResponse()
        {
        }

        /// <summary>
        /// Leaderboards.
        /// </summary>
        [FullSerializer.fsProperty("leaderboards")]
        public LeaderboardResponse[] Leaderboards { get; set; }

        /// <summary>
        /// Economy summary.
        /// </summary>
        [FullSerializer.fsProperty("economySummary")]
        public EconomySummary EconomySummary { get; set; }

        /// <summary>
        /// Player statistics.
        /// </summary>
        [FullSerializer.fsProperty("playerStatistics")]
        public PlayerStatisticsData PlayerStatistics { get; set; }

        /// <summary>
        /// Leaderboards scores.
        /// </summary>
        [FullSerializer.fsProperty("leaderboardsScores")]
        public int[][] LeaderboardsScores { get; set; }
    }
}
