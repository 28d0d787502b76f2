namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Game Center request.
    /// </summary>
    public class AttachGameCenterRequest
    {
        /// <summary>
        /// Create new <see cref="AttachGameCenterRequest"/> instance.
        /// </summary>
        /// <param name="gameCenterId">Game Center Id. Can't be null or empty.</param>
        public AttachGameCenterRequest(string gameCenterId)
        {
            // Sent as "gameCenterId". The documented rule is that the id must not be null or
            // empty, but nothing here checks it.
            GameCenterId = gameCenterId;
        }

        /// <summary>
        /// Game Center Id.
        /// </summary>
        [FullSerializer.fsProperty("gameCenterId")]
        public string GameCenterId { get; set; }
    }
}
