/*
 * Assembles a snapshot of the player as PlayerData by querying injected managers: economy
 * differences from the sync manager, plus a summary built from level, experience, coin and gem
 * balances, worn customization, vault, castle, platform and leaderboard data. Beyond the manager
 * references it keeps no state, so each GetPlayerData call reads everything afresh.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class PlayerManager : IPlayerManager
    {
        private readonly IStoreManager _storeManager;
        private readonly IPlayerCustomizationShopManager _playerCustomizationShopManager;
        private readonly ILevelManager _levelManager;
        private readonly IEconomySyncManager _economySyncManager;
        private readonly IVaultManager _vaultManager;
        private readonly IPlatformManager _platformManager;
        private readonly ICastleManager _castleManager;
        private readonly ILeaderboardManager _leaderboardMananger;

        public PlayerManager(
            IStoreManager storeManager,
            IPlayerCustomizationShopManager playerCustomizationShopManager,
            ILevelManager levelManager,
            IEconomySyncManager economySyncManager,
            IVaultManager vaultManager,
            IPlatformManager platformManager,
            ICastleManager castleManager,
            ILeaderboardManager leaderboardMananger)
        {
            _storeManager = storeManager;
            _playerCustomizationShopManager = playerCustomizationShopManager;
            _levelManager = levelManager;
            _economySyncManager = economySyncManager;
            _vaultManager = vaultManager;
            _platformManager = platformManager;
            _castleManager = castleManager;
            _leaderboardMananger = leaderboardMananger;
        }

        public PlayerData GetPlayerData()
        {
            // C# evaluates arguments left to right, so the economy differences are fetched before
            // the summary reads the balances.
            return new PlayerData(GetEconomy(), GetPlayerSummary());
        }

        private PlayerSummaryData GetPlayerSummary()
        {
            // Experience is read once so points, level and the new-level flag come from the same
            // result.
            var experience = _storeManager.GetExperience();

            // Customization is copied to an array, so later edits to the worn list do not change
            // this snapshot's list.
            var playerSummaryData = new PlayerSummaryData
            {
                CurrentOfflineLevel = _levelManager.GetCurrentLevel().Id,
                ExperiencePoints = experience.Points,
                ExperienceLevel = experience.Level,
                IsExperienceLevelUpgraded = experience.IsNewLevel,
                Coins = _storeManager.GetCoinsBalance(),
                Gems = _storeManager.GetGemsBalance(),
                Customization = _playerCustomizationShopManager.CurrentCustomizationSettings.ToArray(),
                VaultCapacity = _vaultManager.GetVaultCapacity(),
                DoorsCount = _castleManager.GetDoorCount(),
                Platform = _platformManager.GetPlatform(),
                LeaderboardsScores = _leaderboardMananger.PlayerLeaderboardsScores()
            };
            return playerSummaryData;
        }

        private EconomyData GetEconomy()
        {
            // Passes the sync manager's result through unchanged.
            return _economySyncManager.GetEconomyDifferences();
        }
    }
}
