namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Cancel online level request.
    /// </summary>
    public class CancelOnlineLevelRequest
    {
        /// <summary>
        /// Create new <see cref="CancelOnlineLevelRequest"/> instance.
        /// </summary>
        /// <param name="platform">Platform on which device is running. Can't be null or empty.</param>
        /// <param name="playbackStreamId">Playback event stream id. Can't be null or empty.</param>
        public CancelOnlineLevelRequest(string platform, string playbackStreamId)
        {
            // Both values are documented as required and sent as "platform" and
            // "playbackStreamId". No attempt count is sent with a cancel, unlike a failed level.
            Platform = platform;
            PlaybackStreamId = playbackStreamId;
        }

        /// <summary>
        /// Platform on which device is running.
        /// </summary>
        [FullSerializer.fsProperty("platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Playback event stream id.
        /// </summary>
        [FullSerializer.fsProperty("playbackStreamId")]
        public string PlaybackStreamId { get; set; }
    }
}
