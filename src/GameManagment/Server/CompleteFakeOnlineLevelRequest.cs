namespace Passage.Assets.Scripts.GameManagment.Server
{
    using PassageBoard.LevelManagement.Model;

    /// <summary>
    /// Complete fake online level request.
    /// </summary>
    public class CompleteFakeOnlineLevelRequest
    {
        /// <summary>
        /// Create new <see cref="CompleteFakeOnlineLevelRequest"/> instance.
        /// </summary>
        /// <param name="player">Player data.</param>
        /// <param name="statistics">Level statistics.</param>
        /// <param name="numberOfAttempts">Number of attempts.</param>
        public CompleteFakeOnlineLevelRequest(PlayerData player, LevelStatisticsInfo statistics, int numberOfAttempts)
        {
            // Unlike the online requests, this carries no playback stream id, so nothing ties it
            // to a server-side playback. The player data and statistics objects are serialized as
            // nested JSON under "player" and "statistics".
            Player = player;
            Statistics = statistics;
            NumberOfAttempts = numberOfAttempts;
        }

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
