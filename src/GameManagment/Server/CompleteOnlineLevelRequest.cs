namespace Passage.Assets.Scripts.GameManagment.Server
{
    using PassageBoard.LevelManagement.Model;

    /// <summary>
    /// Complete online level request.
    /// </summary>
    public class CompleteOnlineLevelRequest
    {
        /// <summary>
        /// Create new <see cref="CompleteOnlineLevelRequest"/> instance.
        /// </summary>
        /// <param name="playbackStreamId">Playback event stream id. Can't be null or empty.</param>
        /// <param name="player">Player data.</param>
        /// <param name="statistics">Level statistics.</param>
        /// <param name="numberOfAttempts">Number of attempts.</param>
        public CompleteOnlineLevelRequest(string playbackStreamId, PlayerData player, LevelStatisticsInfo statistics, int numberOfAttempts)
        {
            // The stream id must be the one the server issued for this level's playback. No score
            // field is sent, unlike the offline completion. The player and statistics objects are
            // stored as given.
            PlaybackStreamId = playbackStreamId;
            Player = player;
            Statistics = statistics;
            NumberOfAttempts = numberOfAttempts;
        }

        /// <summary>
        /// Playback event stream id.
        /// </summary>
        [FullSerializer.fsProperty("playbackStreamId")]
        public string PlaybackStreamId { get; set; }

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
