namespace Passage.Assets.Scripts.GameManagment.Server
{
    using PassageBoard.LevelManagement.Model;

    /// <summary>
    /// Complete offline level request.
    /// </summary>
    public class CompleteOfflineLevelRequest
    {
        /// <summary>
        /// Create new <see cref="CompleteOfflineLevelRequest"/> instance.
        /// </summary>
        /// <param name="levelId">Level ID. Can't be null or empty.</param>
        /// <param name="nextLevelId">ID of next level. Can't be null or empty.</param>
        /// <param name="score">Score.</param>
        /// <param name="player">Player data.</param>
        /// <param name="statistics">Level statistics.</param>
        /// <param name="numberOfAttempts">Number of attempts.</param>
        public CompleteOfflineLevelRequest(string levelId, string nextLevelId, int score, PlayerData player, LevelStatisticsInfo statistics, int numberOfAttempts)
        {
            // Both level ids are documented as required. The score is sent as given, and unlike
            // the online requests it is reported by the client. The player and statistics objects
            // are kept by reference, so they should not be changed before the request is
            // serialized.
            LevelId = levelId;
            NextLevelId = nextLevelId;
            Score = score;
            Player = player;
            Statistics = statistics;
            NumberOfAttempts = numberOfAttempts;
        }

        /// <summary>
        /// Level ID.
        /// </summary>
        [FullSerializer.fsProperty("levelId")]
        public string LevelId { get; set; }

        /// <summary>
        /// ID of next level.
        /// </summary>
        [FullSerializer.fsProperty("nextLevelId")]
        public string NextLevelId { get; set; }

        /// <summary>
        /// Score.
        /// </summary>
        [FullSerializer.fsProperty("score")]
        public int Score { get; set; }

        /// <summary>
        /// Player data.
        /// </summary>
        [FullSerializer.fsProperty("player")]
        public PlayerData Player { get; set; }

        /// <summary>
        /// Level statistics.
        /// </summary>
        [FullSerializer.fsProperty("statistics")]
        public LevelStatisticsInfo Statistics { get; set; }

        /// <summary>
        /// Number of attempts.
        /// </summary>
        [FullSerializer.fsProperty("numberOfAttempts")]
        public int NumberOfAttempts { get; set; }
    }
}
