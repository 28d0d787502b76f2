namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Contains attached Google data.
    /// </summary>
	public class AttachGoogleRequest
	{
        /// <summary>
        /// Create new <see cref="AttachGoogleRequest"/> instance.
        /// </summary>
        /// <param name="googleId">Google Id. Can't be null or empty.</param>
        /// <param name="authenticationToken">Google game services authtentication token.</param>
        public AttachGoogleRequest(string googleId, string authenticationToken)
        {
            // The server reads these under the JSON names "googleId" and "authenticationToken"
            // from the fsProperty attributes, so renaming the C# properties does not change what
            // is sent.
            GoogleId = googleId;
            AuthenticationToken = authenticationToken;
        }

        /// <summary>
        /// Google id.
        /// </summary>
        [FullSerializer.fsProperty("googleId")]
        public string GoogleId { get; set; }

        /// <summary>
        /// Google game services authtentication token.
        /// </summary>
        [FullSerializer.fsProperty("authenticationToken")]
        public string AuthenticationToken { get; set; }
	}
}
