/*
 * Declares read-only access to configuration values, which Initialize fills from a ConfigResponse.
 * The getters cover costs, rewards, experience factors, force-load flags, app links, ad timing and
 * world unlock lists.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Config manager is the client for holding and retrieving config
    /// defined data sent from server.
    /// </summary>
    public interface IConfigManager
    {
        int CoinCostForSkipOnlineLevel { get; }
        int GemsForNextExpLevel { get; }
        int GemsForRewardedVideo { get; }
        int CoinsForDailyReward { get; }
        int LifeGemCost { get; }
        List<float> MultiplierForDailyReward { get; }
        /// <summary>
        /// Six separate ForceLoad flags, one bool for each data set named in the flag.
        /// </summary>
        bool ForceLoadOfflineLevels { get; }
        bool ForceLoadCastleProperties { get; }
        bool ForceLoadPrincessBalance { get; }
        bool ForceLoadBoardObjectInventory { get; }
        bool ForceLoadPlayerCustomization { get; }
        bool ForceLoadProducts { get; }

        /// <summary>
        /// This ratio is a decimal, unlike the float multipliers below, so it keeps exact decimal
        /// digits.
        /// </summary>
        decimal StoreExchangeGemsToCoinsRatio { get; }

        int ExperienceFirstLevelCapacity { get; }
        float ExperienceLevelMultiplier { get; }
        float ExperienceOfflineLevelMultiplier { get; }
        float ExperienceOnlineLevelMultiplier { get; }
        int PrincessExtraChamberGemsCost { get; }
        int PrincessExtraChamberCoinsCost { get; }
        string GooglePlayAppUrl { get; }
        string AppleAppUrl { get; }
        int InterstitialGameplayBetweenShow { get; }
        bool InterstitialShowOnStart { get; }

        /// <summary>
        /// Two overloads turn a duration into a gem count, one taking a TimeSpan and one taking
        /// seconds as a double.
        /// </summary>
        int GetGemsFromTime(TimeSpan timeSpan);
        int GetGemsFromTime(double seconds);

        /// <summary>
        /// Returns a CostByCurrency, a different form from the two separate int chamber costs
        /// above.
        /// </summary>
        CostByCurrency GetPrincessExtraChamberCost();
        int GhostBoosterCost { get; }
        int DoubleEnergyBoosterCost { get; }
        int DoubleCoinsBoosterCost { get; }
        bool IsExceptionLogging { get; }
        int NumberOfLifesForRewardedVideo { get; }
        List<int> LifesRegenerationTime { get; }
        int VaultCapacityMultiplier { get; }
        bool ShowTrailer { get; }
        int CastleNameChangeCost { get; }
        List<int> WorldUnlockStarsRequired { get; }
        List<int> WorldUnlockCost { get; }

        /// <summary>
        /// Supplies the data that the getters read. The interface has no member for telling whether
        /// this call has run yet.
        /// </summary>
        void Initialize(ConfigResponse data);
    }
}
