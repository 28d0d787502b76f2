namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Fail online level request.
    /// </summary>
    public class FailOnlineLevelRequest
    {
        /// <summary>
        /// Create new <see cref="FailOnlineLevelRequest"/> instance.
        /// </summary>
        /// <param name="platform">Platform on which device is running. Can't be null or empty.</param>
        /// <param name="playbackStreamId">Playback event stream id. Can't be null or empty.</param>
        /// <param name="numberOfAttempts">Number of attempts.</param>
        public FailOnlineLevelRequest(string platform, string playbackStreamId, int numberOfAttempts)
        {
            // Platform and stream id are documented as required but are not checked here. The
            // stream id must match the one the server set up for this playback, or it cannot
            // validate the stream.
            Platform = platform;
            PlaybackStreamId = playbackStreamId;
            NumberOfAttempts = numberOfAttempts;
        }

        /// <summary>
        /// Platform on which device is running.
        /// </summary>
        [FullSerializer.fsProperty("platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Playback event stream id.
        /// </summary>
        /// <remarks>
        /// This id sets on server in order to validate playback stream.
        /// </remarks>
        [FullSerializer.fsProperty("playbackStreamId")]
        public string PlaybackStreamId { get; set; }

        /// <summary>
        /// Number of attempts.
        /// </summary>
        [FullSerializer.fsProperty("numberOfAttempts")]
        public int NumberOfAttempts { get; set; }
    }
}
