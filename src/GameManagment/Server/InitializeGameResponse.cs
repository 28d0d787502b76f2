/*
 * Holds everything the startup call can return: offline levels, leaderboards, board-object
 * inventory, friends, castle properties, customization shop items, princess balance, playback
 * streams, configuration, products and player statistics. Each member is filled from its JSON key,
 * and the member types come from several namespaces, two of them written fully qualified in place.
 */
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class InitializeGameResponse
    {
        public InitializeGameResponse()
        {
        }

        [FullSerializer.fsProperty("levels")]
        public LevelComplexInfo[] Levels { get; set; }

        [FullSerializer.fsProperty("leaderboards")]
        public LeaderboardResponse[] Leaderboards { get; set; }

        [FullSerializer.fsProperty("boardObjectInventory")]
        public BoardObjectInventoryItem[] BoardObjectInventory { get; set; }

        [FullSerializer.fsProperty("friends")]
        public FriendData[] Friends { get; set; }

        /// <summary>
        /// The key castleProperties maps to CastlePropertyItems, and playerCustomization maps to
        /// PlayerCustomizationShopItems, so match server fields by the key string rather than by
        /// the property name.
        /// </summary>
        [FullSerializer.fsProperty("castleProperties")]
        public CastlePropertyItem[] CastlePropertyItems { get; set; }

        [FullSerializer.fsProperty("playerCustomization")]
        public Passage.Assets.Scripts.GameManagment.PlayerCustomization.PlayerCustomizationShopItem[] PlayerCustomizationShopItems { get; set; }

        [FullSerializer.fsProperty("princessBalance")]
        public Passage.Assets.Scripts.GameManagment.Model.PrincessBalanceData PrincessBalance { get; set; }

        [FullSerializer.fsProperty("playbackStreams")]
        public PlaybackStreamItem[] PlaybackStreams { get; set; }

        [FullSerializer.fsProperty("config")]
        public ConfigResponse Config { get; set; }

        [FullSerializer.fsProperty("products")]
        public ProductItem[] Products { get; set; }

        [FullSerializer.fsProperty("playerStatistics")]
        public PlayerStatisticsData PlayerStatistics { get; set; }
    }
}
