namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Information about data to attach with Facebook account.
    /// </summary>
	public class AttachFacebookRequest
	{
        /// <summary>
        /// Create new <see cref="AttachFacebookRequest"/> instance.
        /// </summary>
        /// <param name="externalId">Facebook external id. Can't be null or empty.</param>
        /// <param name="accessToken">Facebook access token. Can't be null or empty.</param>
        /// <param name="playerName">Player name.</param>
        /// <param name="playerPictureUrl">Player image url.</param>
        /// <param name="playerEmail">Player email.</param>
        /// <param name="leaderboardIds">Leaderboard ids.</param>
        public AttachFacebookRequest(string externalId, string accessToken, string playerName, string playerPictureUrl, string playerEmail,
            string[] leaderboardIds)
        {
            // The values are stored as given. The id and token are documented as required, while
            // the name, picture URL, email and leaderboard ids may be missing. The leaderboard
            // array is kept by reference, so later changes to it by the caller show up in the
            // request.
            ExternalId = externalId;
            AccessToken = accessToken;
            PlayerName = playerName;
            PlayerPictureUrl = playerPictureUrl;
            PlayerEmail = playerEmail;
            LeaderboardIds = leaderboardIds;
        }

        /// <summary>
        /// Facebook external id.
        /// </summary>
        [FullSerializer.fsProperty("externalId")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Facebook access token.
        /// </summary>
        [FullSerializer.fsProperty("accessToken")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Player name.
        /// </summary>
        [FullSerializer.fsProperty("playerName")]
        public string PlayerName { get; set; }

        /// <summary>
        /// Player image url.
        /// </summary>
        [FullSerializer.fsProperty("playerPictureUrl")]
        public string PlayerPictureUrl { get; set; }

        /// <summary>
        /// Player email.
        /// </summary>
        [FullSerializer.fsProperty("playerEmail")]
        public string PlayerEmail { get; set; }

        /// <summary>
        /// Leaderboard ids.
        /// </summary>
        [FullSerializer.fsProperty("leaderboardIds")]
        public string[] LeaderboardIds { get; set; }
	}
}
