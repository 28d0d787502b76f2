/*
 * Builds the startup request body: a profile id, the last login time, the leaderboard ids to
 * fetch, and one bool per data group that asks whether that group should be loaded. The
 * constructor copies each argument into the matching property with no checks, and the public
 * setters can change them later. FullSerializer writes each property under its fsProperty key, and
 * Platform is included with a fixed value.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class InitializeGameRequest
    {
        /// <summary>
        /// All fourteen arguments are positional, and eleven of them are bools of the same type, so
        /// swapping two flags still compiles; keep every call site in the parameter order shown
        /// here.
        /// </summary>
        public InitializeGameRequest( string profileId,
                                      long lastLoginDate,
                                      string[] leaderboardIds,
                                      bool isLoadOfflineLevels,
                                      bool isLoadLeaderboards,
                                      bool isLoadBoardObjectInventory,
                                      bool isLoadPlayerCustomization,
                                      bool isLoadPrincessBalance,
                                      bool isLoadFriends,
                                      bool isLoadCastleProperties,
                                      bool isLoadDefenseLog,
                                      bool isLoadConfigs,
                                      bool isLoadProducts,
                                      bool isLoadPlayerStatistics)
        {
            // Nothing is validated, so a null profileId or leaderboardIds is stored as given.
            ProfileId = profileId;
            LastLoginDate = lastLoginDate;
            LeaderboardIds = leaderboardIds;
            IsLoadOfflineLevels = isLoadOfflineLevels;
            IsLoadLeaderboards = isLoadLeaderboards;
            IsLoadBoardObjectInventory = isLoadBoardObjectInventory;
            IsLoadPlayerCustomization = isLoadPlayerCustomization;
            IsLoadPrincessBalance = isLoadPrincessBalance;
            IsLoadFriends = isLoadFriends;
            IsLoadCastleProperties = isLoadCastleProperties;
            IsLoadDefenseLog = isLoadDefenseLog;
            IsLoadConfigs = isLoadConfigs;
            IsLoadProducts = isLoadProducts;
            IsLoadPlayerStatistics = isLoadPlayerStatistics;
        }

        [FullSerializer.fsProperty("profileId")]
        public string ProfileId { get; set; }

        /// <summary>
        /// LastLoginDate is a long whose unit and epoch are chosen by the caller; this class does
        /// not convert it.
        /// </summary>
        [FullSerializer.fsProperty("lastLoginDate")]
        public long LastLoginDate { get; set; }

        [FullSerializer.fsProperty("leaderboardIds")]
        public string[] LeaderboardIds { get; set; }

        [FullSerializer.fsProperty("isLoadOfflineLevels")]
        public bool IsLoadOfflineLevels { get; set; }

        [FullSerializer.fsProperty("isLoadLeaderboards")]
        public bool IsLoadLeaderboards { get; set; }

        [FullSerializer.fsProperty("isLoadBoardObjectInventory")]
        public bool IsLoadBoardObjectInventory { get; set; }

        [FullSerializer.fsProperty("isLoadPlayerCustomization")]
        public bool IsLoadPlayerCustomization { get; set; }

        [FullSerializer.fsProperty("isLoadPrincessBalance")]
        public bool IsLoadPrincessBalance { get; set; }

        [FullSerializer.fsProperty("isLoadFriends")]
        public bool IsLoadFriends { get; set; }

        [FullSerializer.fsProperty("isLoadCastleProperties")]
        public bool IsLoadCastleProperties { get; set; }

        [FullSerializer.fsProperty("isLoadDefenseLog")]
        public bool IsLoadDefenseLog { get; set; }

        [FullSerializer.fsProperty("isLoadConfigs")]
        public bool IsLoadConfigs { get; set; }

        [FullSerializer.fsProperty("isLoadProducts")]
        public bool IsLoadProducts { get; set; }

        [FullSerializer.fsProperty("isLoadPlayerStatistics")]
        public bool IsLoadPlayerStatistics { get; set; }

        /// <summary>
        /// Platform has only a getter, and it returns the constant "googlePlay", so the value
        /// cannot be set per instance.
        /// </summary>
        [FullSerializer.fsProperty("platform")]
        public string Platform
        {
            get { return "googlePlay"; }
        }
    }
}
