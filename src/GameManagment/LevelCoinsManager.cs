/*
 * Converts the coins a player picked up in a level into a coin payout through the store manager.
 * Offline levels remember the best collected value for each level id under a prefixed storage key,
 * so a replay pays only for improvement over that best. Online levels have no such memory and pay
 * as a first run every time.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelCoinsManager : ILevelCoinsManager
    {
        private readonly IStorageManager _storageManager;
        private readonly IStoreManager _storeManager;

        private string CollectedCoinsInLevelPrefix = "CollectedCoins_";

        public LevelCoinsManager(IStorageManager storageManager, IStoreManager storeManager)
        {
            _storageManager = storageManager;
            _storeManager = storeManager;
        }

        public int GiveCoinsForOfflineLevel(string levelId, int collectedCoinsValue, int coinsAmmount, int coinsValue)
        {
            int? oldCoinsValue = GetCollectedCoinsInLevel(levelId);

            var coinsGiven = CalculateAndGiveCoins(oldCoinsValue, collectedCoinsValue, coinsAmmount, coinsValue, ResourceItemType.Level, levelId);

            // The best value is saved only when a payout happened, so a run that collects no more
            // than the stored best leaves storage as it was.
            if (coinsGiven > 0)
            {
                SetCollectedCoinsInLevel(levelId, collectedCoinsValue);
            }          

            return coinsGiven;
        }

        public int GiveCoinsForOnlineLevel(string playerId, int collectedCoinsValue, int coinsAmmount, int coinsValue)
        {
            return CalculateAndGiveCoins(null, collectedCoinsValue, coinsAmmount, coinsValue, ResourceItemType.Challange, "challange");
        }

        /// <summary>
        /// Pays in proportion to newly collected value: coinsAmmount / coinsValue per unit of
        /// delta, truncated to int. Example: with amount 100 and value 20, a first run collecting
        /// 15 pays 75; a replay collecting 18 against a stored 15 pays 100/20*3 = 15; collecting 15
        /// or less pays 0. When coinsValue is 0 or less, a first run pays coinsAmmount in full and
        /// a replay pays nothing.
        /// </summary>
        int CalculateAndGiveCoins(int? oldCoinsValue, int collectedCoinsValue, int coinsAmmount, int coinsValue, ResourceItemType itemType, string id)
        {
            int collectedDelta = 0;
            float coinsGiven = 0;

            if (oldCoinsValue == null)
            {
                collectedDelta = collectedCoinsValue;
                coinsGiven = coinsAmmount;
            }
            else if (collectedCoinsValue > oldCoinsValue)
            {
                collectedDelta = collectedCoinsValue - (int)oldCoinsValue;
                coinsGiven = 0;
            }

            if (coinsValue > 0)
            {
                coinsGiven = (float)coinsAmmount / (float)coinsValue * collectedDelta;
            }

            if (coinsGiven > 0)
            {
                _storeManager.GiveCoins((int)coinsGiven, itemType, id);
            }

            return (int)coinsGiven;
        }

        int? GetCollectedCoinsInLevel(string levelId)
        {
            int? result = null;
            var storageValue = _storageManager.GetStorageFloat(GetCollectedCoinsInLevelKey(levelId));
            if (storageValue != null)
            {
                result = (int)storageValue;
            }

            return result;
        }

        private void SetCollectedCoinsInLevel(string levelId, int value)
        {
            var oldValue = GetCollectedCoinsInLevel(levelId);
            if (oldValue == null || value > oldValue)
            {
                _storageManager.SetStorageValue(GetCollectedCoinsInLevelKey(levelId), value);
            }
        }

        private string GetCollectedCoinsInLevelKey(string levelId)
        {
            return CollectedCoinsInLevelPrefix + levelId;
        }
    }
}
