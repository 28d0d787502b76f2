/*
 * Implements the config interface with fixed values. Initialize ignores the server response, so no
 * value ever changes. Each list property builds a new list on every read, so a caller that changes
 * one does not affect later reads.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class FakeConfigManager : IConfigManager
    {
        public int CoinCostForSkipOnlineLevel
        {
            get { return 150; }
        }

        public int GemsForNextExpLevel
        {
            get { return 4; }
        }

        public int GemsForRewardedVideo
        {
            get { return 3; }
        }

        public int CoinsForDailyReward
        {
            get { return 100; }
        }

        public bool ForceLoadOfflineLevels
        {
            get { return true; }
        }

        public bool ForceLoadCastleProperties
        {
            get { return true; }
        }

        public bool ForceLoadPrincessBalance
        {
            get { return true; }
        }

        public bool ForceLoadBoardObjectInventory
        {
            get { return true; }
        }

        public bool ForceLoadPlayerCustomization
        {
            get { return true; }
        }

        public bool ForceLoadProducts
        {
            get { return true; }
        }

        public decimal StoreExchangeGemsToCoinsRatio
        {
            // The exchange ratio is a decimal with a fixed value of 5.
            get { return 5.0000m; }
        }

        public int ExperienceFirstLevelCapacity
        {
            get { return 10; }
        }

        public int LifeGemCost
        {
            get { return 2; }
        }

        public float ExperienceLevelMultiplier
        {
            get { return 2.0f; }
        }

        public float ExperienceOfflineLevelMultiplier
        {
            get { return 1.0f; }
        }

        public float ExperienceOnlineLevelMultiplier
        {
            get { return 10.0f; }
        }

        public string GooglePlayAppUrl
        {
            get { return "http://google.com"; }
        }

        public string AppleAppUrl
        {
            get { return "http://apple.com"; }
        }

        public int InterstitialGameplayBetweenShow
        {
            // A value of 0 here, together with InterstitialShowOnStart returning false, sets the
            // interstitial settings.
            get { return 0; }
        }

        public int GetGemsFromTime(TimeSpan timeSpan)
        {
            return GetGemsFromTime(timeSpan.TotalSeconds);
        }

        public int GetGemsFromTime(double seconds)
        {
            // One gem for each started block of 600 seconds, rounded up: 601 seconds cost 2 gems,
            // and 0 seconds cost 0.
            return Convert.ToInt32(Math.Ceiling(seconds / 600));
        }

        public bool InterstitialShowOnStart
        {
            get { return false; }
        }

        public int PrincessExtraChamberGemsCost
        {
            get { return 300; }
        }

        public int PrincessExtraChamberCoinsCost
        {
            get { return 5000; }
        }

        public CostByCurrency GetPrincessExtraChamberCost()
        {
            // The cost object uses 100 gems, set apart from the PrincessExtraChamberGemsCost
            // property.
            return new CostByCurrency(100, CostByCurrency.CostCurrency.Gems);
        }

        public List<float> MultiplierForDailyReward
        {
            // With DailyRewardingManager, streak day 0 pays ×1, and day 4 and every later day pay
            // ×5.
            get { return new List<float>() { 1, 2, 3, 4, 5 }; }
        }

        public int GhostBoosterCost
        {
            get { return 1000; }
        }

        public int DoubleEnergyBoosterCost
        {
            get { return 750; }
        }

        public int DoubleCoinsBoosterCost
        {
            get { return 500; }
        }

        public bool IsExceptionLogging
        {
            get { return false; }
        }

        public int NumberOfLifesForRewardedVideo
        {
            get { return 3; }
        }

        public List<int> LifesRegenerationTime
        {
            // A single-entry list, so it holds only one regeneration time.
            get { return new List<int>() { 20 }; }
        }

        public int VaultCapacityMultiplier
        {
            get { return 3; }
        }

        public int CastleNameChangeCost
        {
            get { return 300; }
        }

        public bool ShowTrailer
        {
            get { return false; }
        }

        public List<int> WorldUnlockStarsRequired
        {
            // Both world-unlock lists have six entries, and each starts at 0.
            get { return new List<int>() { 0, 40, 80, 120, 160, 200 }; }
        }

        public List<int> WorldUnlockCost
        {
            get { return new List<int>() { 0, 5, 10, 20, 40, 80 }; }
        }

        public void Initialize(ConfigResponse data)
        {
        }
    }
}
