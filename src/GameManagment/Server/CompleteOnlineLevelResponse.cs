namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Complete online level response.
    /// </summary>
    public class CompleteOnlineLevelResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CompleteOnlineLevelResponse()
        {
        }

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
