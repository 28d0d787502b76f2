using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Attach Facebook account response.
    /// </summary>
	public class AttachFacebookResponse
	{
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public AttachFacebookResponse()
        {
            
        }

		/// <summary>
		/// Leaderboards.
		/// </summary>
		[FullSerializer.fsProperty("leaderboards")]
		public LeaderboardResponse[] Leaderboards { get; set; }

        /// <summary>
        /// Friends.
        /// </summary>
        [FullSerializer.fsProperty("friends")]
        public FriendData[] Friends { get; set; }
	}
}
