using System;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Authenticate response.
    /// </summary>
    public class AuthenticateResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public AuthenticateResponse()
        {
            
        }

		/// <summary>
		/// Amount of VC player has purchased
		/// </summary>
		[FullSerializer.fsProperty("vcPurchased")]
		public int VcPurchased { get; set; }

		/// <summary>
		/// Gamer experience points
		/// </summary>
		[FullSerializer.fsProperty("experiencePoints")]
		public int ExperiencePoints { get; set; }

		/// <summary>
		/// Number of times player has refunded an item - used in virtual goods cap calculation
		/// </summary>
		[FullSerializer.fsProperty("refundCount")]
		public int RefundCount { get; set; }

		/// <summary>
		/// After this time has elapssed, a new start session call will be required
		/// </summary>
		[FullSerializer.fsProperty("playerSessionExpiry")]
		public int PlayerSessionExpiry { get; set; }

		/// <summary>
		/// The current server time
		/// </summary>
		[FullSerializer.fsProperty("server_time")]
		public long ServerTime { get; set; }

		/// <summary>
		/// Gamer xp level
		/// </summary>
		[FullSerializer.fsProperty("experienceLevel")]
		public int ExperienceLevel { get; set; }

		/// <summary>
		/// AB testing variation id
		/// </summary>
		[FullSerializer.fsProperty("abTestingId")]
		public int AbTestingId { get; set; }

		/// <summary>
		/// Unique ID that identifies a user and is unique across ALL games that use GameSparks
		/// </summary>
		[FullSerializer.fsProperty("id")]
		public string Id { get; set; }

		/// <summary>
		/// Created date in GameSparks portal (PREVIOUSLY LATESTACTIVITY)
		/// </summary>
		[FullSerializer.fsProperty("createdAt")]
		public long CreatedAt { get; set; }

		/// <summary>
		/// Unique id to identify player - example - 'PLAYER_GUID_'
		/// </summary>
		[FullSerializer.fsProperty("profileId")]
		public string ProfileId { get; set; }

		/// <summary>
		/// Whether the user is new or not
		/// </summary>
		[FullSerializer.fsProperty("newUser")]
		public string NewUser { get; set; }

		/// <summary>
		/// True if the Xp of player has reached the cap - as set by the backend script
		/// </summary>
		[FullSerializer.fsProperty("xpCapped")]
		public bool XpCapped { get; set; }

		/// <summary>
		/// TimeZone Offset of player from UTC +/- in minutes
		/// </summary>
		[FullSerializer.fsProperty("timeZoneOffset")]
		public float TimeZoneOffset { get; set; }

		/// <summary>
		/// Player name
		/// </summary>
		[FullSerializer.fsProperty("playerName")]
		public string PlayerName { get; set; }

		/// <summary>
		/// Amount of VC Player has earned
		/// </summary>
		[FullSerializer.fsProperty("vcClaimed")]
		public int VcClaimed { get; set; }

		/// <summary>
		/// The Id of the root profile that a child profile is linked to
		/// </summary>
		[FullSerializer.fsProperty("parentProfileId")]
		public string ParentProfileId { get; set; }

		/// <summary>
		/// Country Code - Captured from the device that the server is being pinged from
		/// </summary>
		[FullSerializer.fsProperty("countryCode")]
		public string CountryCode { get; set; }

		/// <summary>
		/// The number of times the player has logged in (it is reset if all social 
		/// and backend identifiers are removed from account)
		/// </summary>
		[FullSerializer.fsProperty("loginCount")]
		public string LoginCount { get; set; }

		/// <summary>
		/// Email address of User
		/// </summary>
		[FullSerializer.fsProperty("emailAddress")]
		public string EmailAddress { get; set; }

		/// <summary>
		/// The time the player previously logged in (using milliseconds since the Unix epoch)
		/// </summary>
		[FullSerializer.fsProperty("previousLogin")]
		public long PreviousLogin { get; set; }

		/// <summary>
		/// The time the player last logged in (using milliseconds since the Unix epoch)
		/// </summary>
		[FullSerializer.fsProperty("lastLogin")]
		public long LastLogin { get; set; }

		/// <summary>
		/// User language code
		/// </summary>
		[FullSerializer.fsProperty("languageCode")]
		public string LanguageCode { get; set; }

		/// <summary>
		/// Unique Authentication key (for REST API use)
		/// (Only included if the authentication type is not UNKNOWN)
		/// </summary>
		[FullSerializer.fsProperty("sessionId")]
		public string SessionId { get; set; }

		/// <summary>
		/// Amount (in USD) Gamer has spent in game
		/// </summary>
		[FullSerializer.fsProperty("amountSpent")]
		public int AmountSpent { get; set; }

		/// <summary>
		/// Gamer lifetime statistics
		/// </summary>
		[FullSerializer.fsProperty("statistics")]
		public StatisticsResponse Statistics { get; set; }

		/// <summary>
		/// Object of One or more object(s) containing Virtual Good info (CURRENCY) for VG's that user has access to ('virtual key') 
		/// Only included if virtual goods were populated
		/// </summary>
		[FullSerializer.fsProperty("currency")]
		public CurrenciesResponse Currency { get; set; }
    }
}
