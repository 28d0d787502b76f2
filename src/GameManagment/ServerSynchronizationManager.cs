/*
 * Tells the synchronization process which kinds of server data to fetch and whether a sync has
 * finished, by reading the loaded flags of the level, inventory, customization shop, castle,
 * princess balance, shop and IAP managers. Flags tied to a manager ask for data only until that
 * manager reports it loaded. Leaderboards, friends, defense log, configs and player statistics are
 * requested every time. The class keeps no state of its own, so each property reads the managers
 * at the moment it is asked.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class ServerSynchronizationManager : IServerSynchronizationManager
    {
        private readonly IConfigManager _configManager;
        private readonly ILevelManager _levelManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IPlayerCustomizationShopManager _playerCustomizationShopManager;
        private readonly ICastleManager _castleManager;
        private readonly IPrincessBalanceManager _princessBalanceManager;
        private readonly ILevelPassRewardManager _levelPassRewardManager;
        private readonly IIAPManager _iapManager;
        private readonly IShopManager _shopManager;

        public ServerSynchronizationManager(IConfigManager configManager, ILevelManager levelManager, IInventoryManager inventoryManager, IPlayerCustomizationShopManager playerCustomizationShopManager, ICastleManager castleManager, IPrincessBalanceManager princessBalanceManager, ILevelPassRewardManager levelPassRewardManager, IIAPManager iapManager, IShopManager shopManager)
        {
            this._configManager = configManager;
            this._levelManager = levelManager;
            this._inventoryManager = inventoryManager;
            this._playerCustomizationShopManager = playerCustomizationShopManager;
            this._castleManager = castleManager;
            this._princessBalanceManager = princessBalanceManager;
            this._levelPassRewardManager = levelPassRewardManager;
            this._iapManager = iapManager;
            this._shopManager = shopManager;
        }

        /// <summary>
        /// True only when all seven loaded flags are set; a single false flag means the sync counts
        /// as not done.
        /// </summary>
        public bool WasSynced => this._levelManager.IsOfflineLevelLoaded && this._inventoryManager.IsBoardObjectInventoryLoaded && this._playerCustomizationShopManager.IsPlayerCustomizationShopLoaded && this._castleManager.IsCastlePropertiesLoaded && this._princessBalanceManager.IsPrincessBalanceLoaded && this._shopManager.IsProductsLoaded && this._iapManager.IsProductsLoaded;

        /// <summary>
        /// Fixed to false, so offline levels are never requested through this flag.
        /// </summary>
        public bool IsLoadOfflineLevels => false;

        public bool IsLoadLeaderboards => true;

        public bool IsLoadBoardObjectInventory => !this._inventoryManager.IsBoardObjectInventoryLoaded;

        public bool IsLoadPlayerCustomization => !this._playerCustomizationShopManager.IsPlayerCustomizationShopLoaded;

        public bool IsLoadFriends => true;

        public bool IsLoadCastleProperties => !this._castleManager.IsCastlePropertiesLoaded;

        public bool IsLoadPrincessBalance => !this._princessBalanceManager.IsPrincessBalanceLoaded;

        public bool IsLoadDefenseLog => true;

        public bool IsLoadConfigs => true;

        /// <summary>
        /// Products come from two managers, and one unloaded list is enough to set this flag.
        /// </summary>
        public bool IsLoadProducts => !this._iapManager.IsProductsLoaded || !this._shopManager.IsProductsLoaded;

        public bool IsLoadPlayerStatistics => true;

        /// <summary>
        /// Does nothing; every answer is computed from the managers on each read.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
