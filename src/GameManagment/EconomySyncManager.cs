/*
 * Keeps a snapshot of the server's view of coins, gems and experience, and reports how far the
 * local store values have moved from it. The snapshot is filled from the authentication response
 * and refreshed after completed online and offline levels. Both arrive through server events
 * subscribed in the constructor. A response that is not successful leaves the snapshot unchanged.
 * GetEconomyDifferences subtracts the snapshot from the current local values.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class EconomySyncManager : IEconomySyncManager
    {
        private readonly IStorageManager _storageManager;
        private readonly ISerializer _serializer;
        private readonly IServerManager _serverManager;
        private readonly IStoreManager _storeManager;
        private readonly IPrincessManager _princesManager;
        private readonly ICastleManager _castleManager;

        private EconomyServerData _economyServerData;

        public EconomySyncManager(IStorageManager storageManager, ISerializer serializer,
                                  IServerManager serverManager, IStoreManager storeManager, IPrincessManager princessManager, ICastleManager castleManager)
        {
            _storageManager = storageManager;
            _serializer = serializer;
            _serverManager = serverManager;
            _serverManager.OnAuthenticate += ServerManager_OnAuthenticate;
            _serverManager.OnCompletedOfflineLevel += ServerManager_OnCompletedOfflineLevel;
            _serverManager.OnCompletedOnlineLevel += ServerManager_OnCompletedOnlineLevel;
            _serverManager.OnUpdatePlayerSummary +=ServerManager_OnUpdatePlayerSummary;
            _storeManager = storeManager;
            _princesManager = princessManager;
            _castleManager = castleManager;
            // The snapshot starts at zero, so before authentication the differences equal the full
            // local balances.
            _economyServerData = new EconomyServerData();
        }

        private void ServerManager_OnAuthenticate(object sender, ServerResponse<AuthenticateResponse> e)
        {            
            if (e.IsSuccess)
            {
                _economyServerData.CoinAmmount = e.Data.Currency.Coin.Balance;
                _economyServerData.GemAmmount = e.Data.Currency.Gem.Balance;
                _economyServerData.ExperiencePoints = e.Data.ExperiencePoints;
            }
        }

        private void ServerManager_OnCompletedOnlineLevel(object sender, ServerResponse<CompleteOnlineLevelResponse> e)
        {
            if (e.IsSuccess)
            {                
                RefreshEconomyData(e.Data.EconomySummary);
            }
        }

        private void ServerManager_OnCompletedOfflineLevel(object sender, ServerResponse<CompleteOfflineLevelResponse> e)
        {
            if (e.IsSuccess)
            {
                RefreshEconomyData(e.Data.EconomySummary);
            }
        }
        
        /// <summary>
        /// Player summary updates leave the snapshot untouched.
        /// </summary>
        private void ServerManager_OnUpdatePlayerSummary(object sender, ServerResponse<UpdatePlayerSummaryResponse> e)
        {
        }

        private void RefreshEconomyData(EconomySummary economy)
        {
            if(economy!=null)
            {
                RefreshEconomyData(economy.Coins, economy.Gems, economy.Experience);
            }
            else
            {
                // With no summary, every field takes the current local value, which brings all
                // differences to zero.
                RefreshEconomyData(null, null, null);
            }
        }

        private void RefreshEconomyData(int? coins, int? gems, int? experience)
        {
            // Each missing field falls back to its own current local value, so a partial summary
            // updates only the fields it carries.
            _economyServerData.CoinAmmount = coins.HasValue ? coins.Value : _storeManager.GetCoinsBalance();
            _economyServerData.GemAmmount = gems.HasValue ? gems.Value : _storeManager.GetGemsBalance();
            var serverExperience = _storeManager.GetExperience();
            _economyServerData.ExperiencePoints = experience.HasValue ? experience.Value :  serverExperience.Points;
        }

        public EconomyData GetEconomyDifferences()
        {
            var currentEconomyData = new EconomyData();
            currentEconomyData.CoinsDifference = _storeManager.GetCoinsBalance()  - _economyServerData.CoinAmmount;
            currentEconomyData.GemsDifference = _storeManager.GetGemsBalance() - _economyServerData.GemAmmount;
            var serverExperience = _storeManager.GetExperience();
            // With local coins at 500 and a snapshot of 420, CoinsDifference is 80; it is negative
            // when the local value is below the snapshot.
            currentEconomyData.ExperiencePointsDifference = serverExperience.Points - _economyServerData.ExperiencePoints;
            return currentEconomyData;
        }
        private class EconomyServerData
        {
            public int CoinAmmount { get; set; }
            public int GemAmmount { get; set; }
            public int ExperiencePoints { get; set; }
        }
    }
}
