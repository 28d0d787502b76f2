/*
 * Holds the remote game-configuration block that arrives as the "config" member of
 * InitializeGameResponse, with one property per tunable setting. FullSerializer fills each
 * property by the JSON key in its fsProperty attribute, so the key string, not the C# name, is
 * what must match the server. Every value is typed as ConfigItem, so reading a setting as a
 * number, flag or text happens wherever a ConfigItem is read, not in this class.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Has no declared constructor, so the compiler's public parameterless one is used, and every
    /// property is reference-typed, so any of them can be null when nothing sets it.
    /// </summary>
    public class ConfigResponse
    {
        /// <summary>
        /// The attribute strings are camelCase while the properties are PascalCase; renaming a
        /// property leaves the JSON key unchanged, and editing the key string changes the JSON
        /// field it binds to.
        /// </summary>
        [FullSerializer.fsProperty("coinCostForSkipOnlineLevel")]
        public ConfigItem CoinCostForSkipOnlineLevel { get; set; }

        [FullSerializer.fsProperty("gemsForNextExpLevel")]
        public ConfigItem GemsForNextExpLevel { get; set; }

        [FullSerializer.fsProperty("gemsForRewardedVideo")]
        public ConfigItem GemsForRewardedVideo { get; set; }

        [FullSerializer.fsProperty("coinsForDailyReward")]
        public ConfigItem CoinsForDailyReward { get; set; }

        [FullSerializer.fsProperty("multiplierForDailyReward")]
        public ConfigItem MultiplierForDailyReward { get; set; }

        /// <summary>
        /// The forceLoad keys form a group of six, from offline levels through products; each is
        /// its own key, so adding another means a new property with its own attribute.
        /// </summary>
        [FullSerializer.fsProperty("forceLoadOfflineLevels")]
        public ConfigItem ForceLoadOfflineLevels { get; set; }

        [FullSerializer.fsProperty("forceLoadCastleProperties")]
        public ConfigItem ForceLoadCastleProperties { get; set; }

        [FullSerializer.fsProperty("forceLoadPrincessBalance")]
        public ConfigItem ForceLoadPrincessBalance { get; set; }

        [FullSerializer.fsProperty("forceLoadBoardObjectInventory")]
        public ConfigItem ForceLoadBoardObjectInventory { get; set; }

        [FullSerializer.fsProperty("forceLoadPlayerCustomization")]
        public ConfigItem ForceLoadPlayerCustomization { get; set; }

        [FullSerializer.fsProperty("forceLoadProducts")]
        public ConfigItem ForceLoadProducts { get; set; }

        [FullSerializer.fsProperty("storeExchangeGemsToCoinsRatio")]
        public ConfigItem StoreExchangeGemsToCoinsRatio { get; set; }

        [FullSerializer.fsProperty("experienceFirstLevelCapacity")]
        public ConfigItem ExperienceFirstLevelCapacity { get; set; } 

        [FullSerializer.fsProperty("experienceLevelMultiplier")]
        public ConfigItem ExperienceLevelMultiplier { get; set; } 

        [FullSerializer.fsProperty("experienceOfflineLevelMultiplier")]
        public ConfigItem ExperienceOfflineLevelMultiplier { get; set; } 

        [FullSerializer.fsProperty("experienceOnlineLevelMultiplier")]
        public ConfigItem ExperienceOnlineLevelMultiplier { get; set; } 

        [FullSerializer.fsProperty("lifeGemCost")]
        public ConfigItem LifeGemCost { get; set; }

        [FullSerializer.fsProperty("minutesToSkipByOneGem")]
        public ConfigItem MinutesToSkipByOneGem { get; set; }

        [FullSerializer.fsProperty("princessExtraChamberGemsCost")]
        public ConfigItem PrincessExtraChamberGemsCost { get; set; }

        [FullSerializer.fsProperty("princessExtraChamberCoinsCost")]
        public ConfigItem PrincessExtraChamberCoinsCost { get; set; }

        /// <summary>
        /// The two store links are separate keys, one per app store, and they come through the same
        /// ConfigItem type as the numeric costs and multipliers.
        /// </summary>
        [FullSerializer.fsProperty("googlePlayAppUrl")]
        public ConfigItem GooglePlayAppUrl { get; set; }

        [FullSerializer.fsProperty("appleAppUrl")]
        public ConfigItem AppleAppUrl { get; set; }

        [FullSerializer.fsProperty("interstitialGameplayBetweenShow")]
        public ConfigItem InterstitialGameplayBetweenShow { get; set; }

        [FullSerializer.fsProperty("interstitialShowOnStart")]
        public ConfigItem InterstitialShowOnStart { get; set; }

        [FullSerializer.fsProperty("ghostBoosterCost")]
        public ConfigItem GhostBoosterCost { get; set; }

        [FullSerializer.fsProperty("doubleEnergyBoosterCost")]
        public ConfigItem DoubleEnergyBoosterCost { get; set; }

        [FullSerializer.fsProperty("doubleCoinsBoosterCost")]
        public ConfigItem DoubleCoinsBoosterCost { get; set; }

        /// <summary>
        /// isExceptionLogging, like showTrailer further down, reads as an on/off setting by name,
        /// yet it shares the ConfigItem type with the costs and counts around it.
        /// </summary>
        [FullSerializer.fsProperty("isExceptionLogging")]
        public ConfigItem IsExceptionLogging { get; set; }

        [FullSerializer.fsProperty("numberOfLifesForRewardedVideo")]
        public ConfigItem NumberOfLifesForRewardedVideo { get; set; }

        [FullSerializer.fsProperty("lifesRegenerationTime")]
        public ConfigItem LifesRegenerationTime { get; set; }

        [FullSerializer.fsProperty("vaultCapacityMultiplier")]
        public ConfigItem VaultCapacityMultiplier { get; set; }

        [FullSerializer.fsProperty("castleNameChangeCost")]
        public ConfigItem CastleNameChangeCost { get; set; }

        [FullSerializer.fsProperty("showTrailer")]
        public ConfigItem ShowTrailer { get; set; }

        /// <summary>
        /// The world-unlock star requirement and the world-unlock cost are read from two separate
        /// keys, so each can change on its own.
        /// </summary>
        [FullSerializer.fsProperty("worldUnlockStarsRequired")]
        public ConfigItem WorldUnlockStarsRequired { get; set; }

        [FullSerializer.fsProperty("worldUnlockCost")]
        public ConfigItem WorldUnlockCost { get; set; }
    }
}
