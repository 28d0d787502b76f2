/*
 * Holds the game's server-supplied tuning values, such as costs, rewards, multipliers, flags,
 * store links and per-world unlock lists, and keeps them across sessions through IStorageManager.
 * Initialize takes a ConfigResponse and parses each string value. For every value that parses, it
 * calls a private setter, which caches the value in an in-memory field and writes it to storage
 * under a "Config_" key. Each getter returns the cached field when it holds a value and otherwise
 * reads storage, so values saved in an earlier session are served until the server sends new ones.
 * Lists are stored as comma-separated strings, and GetGemsFromTime turns a wait time into a gem
 * price using MinutesToSkipByOneGem.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// When neither the cache nor storage has a value, numbers read as 0, flags as false and lists
    /// as new empty lists, while the two URLs return whatever storage gives back. Inside this class
    /// the private setters are called only from Initialize.
    /// </summary>
    public class ConfigManager : IConfigManager
    {
        /// <summary>
        /// Persistent store behind every property: it is read when the matching cache field is
        /// empty and written on every private set.
        /// </summary>
        private readonly IStorageManager _storageManager;
        /// <summary>
        /// Nullable caches where null means the value has not been set in this session. The getters
        /// fall back to storage but do not fill these fields in, so each read before Initialize
        /// goes to storage again.
        /// </summary>
        private ObscuredInt? _coinCostForSkipOnlineLevel;
        private ObscuredInt? _gemsForNextExpLevel;
        private ObscuredInt? _gemsForRewardedVideo;

        private ObscuredInt? _coinsForDailyReward;
        /// <summary>
        /// Stays null until Initialize supplies a list. Once set, the getter hands out this same
        /// instance, so changes a caller makes to it show up in later reads but are not written to
        /// storage.
        /// </summary>
        private List<float> _multipierForDailyReward;

        private ObscuredBool? _forceLoadOfflineLevels;
        private ObscuredBool? _forceLoadCastleProperties;
        private ObscuredBool? _forceLoadPrincessBalance;
        private ObscuredBool? _forceLoadBoardObjectInventory;
        private ObscuredBool? _forceLoadPlayerCustomization;
        private ObscuredBool? _forceLoadProducts;

        /// <summary>
        /// Held as a decimal so the ratio keeps the exact decimal digits parsed from the server,
        /// with no binary rounding.
        /// </summary>
        private ObscuredDecimal? _storeExchangeGemsToCoinsRatio;

        private ObscuredInt? _experienceFirstLevelCapacity;
        private ObscuredFloat? _experienceLevelMultiplier;
        private ObscuredFloat? _experienceOfflineLevelMultiplier;
        private ObscuredFloat? _experienceOnlineLevelMultiplier;
        private ObscuredInt? _lifeGemCost;

        private ObscuredInt? _minutesToSkipByOneGem;

        private ObscuredInt? _princessExtraChamberGemsCost;
        private ObscuredInt? _princessExtraChamberCoinsCost;

        /// <summary>
        /// Unlike the other caches, the URL getters store what they read from storage here, so
        /// storage is read once unless it returned null.
        /// </summary>
        private ObscuredString _googlePlayAppUrl;
        private ObscuredString _appleAppUrl;

        private ObscuredInt? _interstitialGameplayBetweenShow;
        private ObscuredBool? _interstitialShowOnStart;

        private ObscuredInt? _ghostBoosterCost;
        private ObscuredInt? _doubleCoinsBoosterCost;
        private ObscuredInt? _doubleEnergyBoosterCost;

        private ObscuredBool? _isExceptionLogging;
        private ObscuredInt? _numberOfLifesForRewardedVideo;
        /// <summary>
        /// These list caches follow the same rule as the float list: null until set, and persisted
        /// as a comma-joined string.
        /// </summary>
        private List<int> _lifesRegenerationTime;

        private ObscuredInt? _vaultCapacityMultiplier;
        private ObscuredInt? _castleNameChangeCost;
        private ObscuredBool? _showTrailer;
        private List<int> _worldUnlockStarsRequired;
        private List<int> _worldUnlockCost;


        /// <summary>
        /// Only keeps the dependency; nothing is read from storage until a getter runs.
        /// </summary>
        public ConfigManager(IStorageManager storageManager)
        {
            _storageManager = storageManager;
        }

        public int CoinCostForSkipOnlineLevel
        {
            get
            {
                // The story gate is checked before the cache, so while the attack explanation
                // reports the attack as free the cost is 0, even after the server has set one.
                if (!MainStoryProvider.PersistentContext.Output.AttackExplanation.AttackIsNotFree)
                {
                    return 0;
                }

                // The stored value is read as a float and the int cast truncates toward zero, so
                // 12.9 becomes 12; a missing entry gives 0.
                return (int) (_coinCostForSkipOnlineLevel ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_CoinCostForSkipOnlineLevel").GetValueOrDefault());
            }
            // Updates the cache and persists the same value so the next session starts with it
            // before the server answers.
            private set
            {
                _coinCostForSkipOnlineLevel = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_CoinCostForSkipOnlineLevel", value);
            }
        }

        public int GemsForNextExpLevel
        {
            get
            {
                // Same read path as the other int costs: cache first, then the stored float
                // truncated to int, then 0.
                return (int) (_gemsForNextExpLevel ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_GemsForNextExpLevel").GetValueOrDefault());
            }
            private set
            {
                _gemsForNextExpLevel = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_GemsForNextExpLevel", value);
            }
        }

        public int GemsForRewardedVideo
        {
            get
            {
                return (int) (_gemsForRewardedVideo ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_GemsForRewardedVideo").GetValueOrDefault());
            }
            private set
            {
                _gemsForRewardedVideo = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_GemsForRewardedVideo", value);
            }
        }

        public int CoinsForDailyReward
        {
            get
            {
                return (int) (_coinsForDailyReward ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_CoinsForDailyReward").GetValueOrDefault());
            }
            private set
            {
                _coinsForDailyReward = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_CoinsForDailyReward", value);
            }
        }

        /// <summary>
        /// The cached list wins. Otherwise the stored string is parsed on every call, so each such
        /// read returns a new list.
        /// </summary>
        public List<float> MultiplierForDailyReward
        {
            get
            {
                if (_multipierForDailyReward != null)
                {
                    return _multipierForDailyReward;
                }

                var storageString = _storageManager.GetStorageString("Config_MultiplierForDailyReward");
                // A missing entry yields an empty list rather than null, so callers always receive
                // a list.
                return storageString != null ? GetListFloat(storageString) : new List<float>();
            }
            private set
            {
                _multipierForDailyReward = value;
                var builder = new List<string>();
                foreach (var result in _multipierForDailyReward)
                {
                    // The invariant culture always writes a dot separator, which matches the
                    // invariant parse in GetListFloat; for example, [1.5, 2] is stored as "1.5,2"
                    // on any device locale.
                    builder.Add(result.ToString(CultureInfo.InvariantCulture));
                }

                _storageManager.SetStorageValue("Config_MultiplierForDailyReward", string.Join(",", builder.ToArray()));
            }
        }

        public bool ForceLoadOfflineLevels
        {
            get
            {
                // A missing storage entry reads as false through GetValueOrDefault, and that false
                // is not cached.
                return (bool) (_forceLoadOfflineLevels ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ForceLoadOfflineLevels").GetValueOrDefault());
            }
            private set
            {
                _forceLoadOfflineLevels = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ForceLoadOfflineLevels", value);
            }
        }

        public bool ForceLoadCastleProperties
        {
            get
            {
                return (bool) (_forceLoadCastleProperties ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ForceLoadCastleProperties").GetValueOrDefault());
            }
            private set
            {
                _forceLoadCastleProperties = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ForceLoadCastleProperties", value);
            }
        }

        public bool ForceLoadPrincessBalance
        {
            get
            {
                return (bool) (_forceLoadPrincessBalance ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ForceLoadPrincessBalance").GetValueOrDefault());
            }
            private set
            {
                _forceLoadPrincessBalance = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ForceLoadPrincessBalance", value);
            }
        }

        public bool ForceLoadBoardObjectInventory
        {
            get
            {
                return (bool) (_forceLoadBoardObjectInventory ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ForceLoadBoardObjectInventory").GetValueOrDefault());
            }
            private set
            {
                _forceLoadBoardObjectInventory = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ForceLoadBoardObjectInventory", value);
            }
        }

        public bool ForceLoadPlayerCustomization
        {
            get
            {
                return (bool) (_forceLoadPlayerCustomization ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ForceLoadPlayerCustomization").GetValueOrDefault());
            }
            private set
            {
                _forceLoadPlayerCustomization = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ForceLoadPlayerCustomization", value);
            }
        }

        public bool ForceLoadProducts
        {
            get
            {
                return (bool) (_forceLoadProducts ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ForceLoadProducts").GetValueOrDefault());
            }
            private set
            {
                _forceLoadProducts = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ForceLoadProducts", value);
            }
        }

        public decimal StoreExchangeGemsToCoinsRatio
        {
            get
            {
                // Read back through GetStorageDecimal, so the ratio stays a decimal from parse to
                // use; a missing entry gives 0.
                return (decimal) (_storeExchangeGemsToCoinsRatio ??
                                  (ObscuredDecimal) _storageManager.GetStorageDecimal("Config_StoreExchangeGemsToCoinsRatio").GetValueOrDefault());
            }
            private set
            {
                _storeExchangeGemsToCoinsRatio = (ObscuredDecimal) value;
                _storageManager.SetStorageValue("Config_StoreExchangeGemsToCoinsRatio", value);
            }
        }

        public int ExperienceFirstLevelCapacity
        {
            get
            {
                return (int) (_experienceFirstLevelCapacity ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_ExperienceFirstLevelCapacity").GetValueOrDefault());
            }
            private set
            {
                _experienceFirstLevelCapacity = (ObscuredInt) value;
                // Written as a float, the same type the getter reads back with GetStorageFloat.
                _storageManager.SetStorageValue("Config_ExperienceFirstLevelCapacity", (float) value);
            }
        }

        public float ExperienceLevelMultiplier
        {
            get
            {
                // A missing entry gives a multiplier of 0, so any product using it comes out as 0
                // until a value is stored.
                return (float) (_experienceLevelMultiplier ??
                                (ObscuredFloat) _storageManager.GetStorageFloat("Config_ExperienceLevelMultiplier").GetValueOrDefault());
            }
            private set
            {
                _experienceLevelMultiplier = (ObscuredFloat) value;
                _storageManager.SetStorageValue("Config_ExperienceLevelMultiplier", value);
            }
        }

        public float ExperienceOfflineLevelMultiplier
        {
            get
            {
                return (float) (_experienceOfflineLevelMultiplier ??
                                (ObscuredFloat) _storageManager.GetStorageFloat("Config_ExperienceOfflineLevelMultiplier").GetValueOrDefault());
            }
            private set
            {
                _experienceOfflineLevelMultiplier = (ObscuredFloat) value;
                _storageManager.SetStorageValue("Config_ExperienceOfflineLevelMultiplier", value);
            }
        }

        public float ExperienceOnlineLevelMultiplier
        {
            get
            {
                return (float) (_experienceOnlineLevelMultiplier ??
                                (ObscuredFloat) _storageManager.GetStorageFloat("Config_ExperienceOnlineLevelMultiplier").GetValueOrDefault());
            }
            private set
            {
                _experienceOnlineLevelMultiplier = (ObscuredFloat) value;
                _storageManager.SetStorageValue("Config_ExperienceOnlineLevelMultiplier", value);
            }
        }

        public int LifeGemCost
        {
            get
            {
                return (int) (_lifeGemCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_LifeGemCost").GetValueOrDefault());
            }
            private set
            {
                _lifeGemCost = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_LifeGemCost", value);
            }
        }

        public int MinutesToSkipByOneGem
        {
            get
            {
                // GetGemsFromTime divides by this value times 60, so it sets how many seconds one
                // gem buys.
                return (int) (_minutesToSkipByOneGem ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_MinutesToSkipByOneGem").GetValueOrDefault());
            }
            private set
            {
                _minutesToSkipByOneGem = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_MinutesToSkipByOneGem", value);
            }
        }

        public int PrincessExtraChamberGemsCost
        {
            get
            {
                return (int) (_princessExtraChamberGemsCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_PrincessExtraChamberGemsCost").GetValueOrDefault());
            }
            private set
            {
                _princessExtraChamberGemsCost = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_PrincessExtraChamberGemsCost", value);
            }
        }

        public int PrincessExtraChamberCoinsCost
        {
            get
            {
                return (int) (_princessExtraChamberCoinsCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_PrincessExtraChamberCoinsCost").GetValueOrDefault());
            }
            private set
            {
                _princessExtraChamberCoinsCost = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_PrincessExtraChamberCoinsCost", value);
            }
        }

        public string GooglePlayAppUrl
        {
            get
            {
                // Storage is read only while the cache is null. A null from storage leaves the
                // cache null, so the next call reads storage again.
                if (_googlePlayAppUrl == null)
                {
                    _googlePlayAppUrl = _storageManager.GetStorageString("Config_GooglePlayAppUrl");
                }

                return _googlePlayAppUrl;
            }
            private set
            {
                // Initialize calls this even when the server value is null, which passes null to
                // SetStorageValue and clears the cache.
                _googlePlayAppUrl = value;
                _storageManager.SetStorageValue("Config_GooglePlayAppUrl", value);
            }
        }

        public string AppleAppUrl
        {
            get
            {
                if (_appleAppUrl == null)
                {
                    _appleAppUrl = _storageManager.GetStorageString("Config_AppleAppUrl");
                }

                return _appleAppUrl;
            }
            private set
            {
                _appleAppUrl = value;
                _storageManager.SetStorageValue("Config_AppleAppUrl", value);
            }
        }

        public int InterstitialGameplayBetweenShow
        {
            get
            {
                // Falls back to GetIntOrSetDefault with 0 as the default, instead of the float
                // read that most other counts use.
                return (int) (_interstitialGameplayBetweenShow ??
                              (ObscuredInt?) _storageManager.GetIntOrSetDefault("Config_InterstitialGameplayBetweenShow", 0));
            }
            private set
            {
                _interstitialGameplayBetweenShow = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_InterstitialGameplayBetweenShow", value);
            }
        }

        public bool InterstitialShowOnStart
        {
            get
            {
                // Falls back to GetBooleanOrSetDefault with false as the default.
                return (bool) (_interstitialShowOnStart ??
                               (ObscuredBool?) _storageManager.GetBooleanOrSetDefault("Config_InterstitialShowOnStart", false));
            }
            private set
            {
                _interstitialShowOnStart = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_InterstitialShowOnStart", value);
            }
        }

        public int GhostBoosterCost
        {
            get
            {
                return (int) (_ghostBoosterCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_GhostBoosterCost").GetValueOrDefault());
            }
            private set
            {
                _ghostBoosterCost = (ObscuredInt) value;
                // Written as a float, the same type the getter reads back with GetStorageFloat;
                // the two other booster costs do the same.
                _storageManager.SetStorageValue("Config_GhostBoosterCost", (float) value);
            }
        }

        public int DoubleCoinsBoosterCost
        {
            get
            {
                return (int) (_doubleCoinsBoosterCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_DoubleCoinsBoosterCost").GetValueOrDefault());
            }
            private set
            {
                _doubleCoinsBoosterCost = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_DoubleCoinsBoosterCost", (float) value);
            }
        }

        public int DoubleEnergyBoosterCost
        {
            get
            {
                return (int) (_doubleEnergyBoosterCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_DoubleEnergyBoosterCost").GetValueOrDefault());
            }
            private set
            {
                _doubleEnergyBoosterCost = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_DoubleEnergyBoosterCost", (float) value);
            }
        }

        public bool IsExceptionLogging
        {
            get
            {
                return (bool) (_isExceptionLogging ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_IsExceptionLogging").GetValueOrDefault());
            }
            private set
            {
                _isExceptionLogging = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_IsExceptionLogging", value);
            }
        }

        public int NumberOfLifesForRewardedVideo
        {
            get
            {
                // Read with GetStorageInt. A null from storage falls through to the second ?? and
                // gives 0.
                return (int) (_numberOfLifesForRewardedVideo ??
                              (ObscuredInt?) _storageManager.GetStorageInt("Config_NumberOfLifesForRewardedVideo") ??
                              0);
            }
            private set
            {
                _numberOfLifesForRewardedVideo = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_NumberOfLifesForRewardedVideo", value);
            }
        }

        public List<int> LifesRegenerationTime
        {
            get
            {
                // Same pattern as MultiplierForDailyReward: the cached list instance first,
                // otherwise a freshly parsed list on each call.
                if (_lifesRegenerationTime != null)
                {
                    return _lifesRegenerationTime;
                }

                var storageString = _storageManager.GetStorageString("Config_LifesRegenerationTime");
                return storageString != null ? GetListInt(storageString) : new List<int>();
            }
            private set
            {
                _lifesRegenerationTime = value;
                var builder = new List<string>();
                foreach (var result in _lifesRegenerationTime)
                {
                    // Each int is written with its default ToString and read back by GetListInt,
                    // so [30, 60, 120] round-trips as "30,60,120".
                    builder.Add(result.ToString());
                }

                _storageManager.SetStorageValue("Config_LifesRegenerationTime", string.Join(",", builder.ToArray()));
            }
        }

        public int VaultCapacityMultiplier
        {
            get
            {
                // Read as a nullable int like NumberOfLifesForRewardedVideo, ending in 0 when
                // storage has nothing.
                return (int) (_vaultCapacityMultiplier ??
                              (ObscuredInt?) _storageManager.GetStorageInt("Config_VaultCapacityMultiplier") ??
                              0);
            }
            private set
            {
                _vaultCapacityMultiplier = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_VaultCapacityMultiplier", value);
            }
        }

        public int CastleNameChangeCost
        {
            get
            {
                return (int) (_castleNameChangeCost ??
                              (ObscuredInt) (int) _storageManager.GetStorageFloat("Config_CastleNameChangeCost").GetValueOrDefault());
            }
            private set
            {
                _castleNameChangeCost = (ObscuredInt) value;
                _storageManager.SetStorageValue("Config_CastleNameChangeCost", value);
            }
        }

        public bool ShowTrailer
        {
            get
            {
                return (bool) (_showTrailer ??
                               (ObscuredBool) _storageManager.GetStorageBoolean("Config_ShowTrailer").GetValueOrDefault());
            }
            private set
            {
                _showTrailer = (ObscuredBool) value;
                _storageManager.SetStorageValue("Config_ShowTrailer", value);
            }
        }

        public List<int> WorldUnlockStarsRequired
        {
            get
            {
                // Same cache-then-parse list pattern as LifesRegenerationTime, stored under its
                // own key.
                if (_worldUnlockStarsRequired != null)
                {
                    return _worldUnlockStarsRequired;
                }

                var storageString = _storageManager.GetStorageString("Config_WorldUnlockStarsRequired");
                return storageString != null ? GetListInt(storageString) : new List<int>();
            }
            private set
            {
                _worldUnlockStarsRequired = value;
                var builder = new List<string>();
                foreach (var result in _worldUnlockStarsRequired)
                {
                    builder.Add(result.ToString());
                }

                _storageManager.SetStorageValue("Config_WorldUnlockStarsRequired", string.Join(",", builder.ToArray()));
            }
        }

        public List<int> WorldUnlockCost
        {
            get
            {
                // Same list pattern again; this list and WorldUnlockStarsRequired are set
                // independently of each other.
                if (_worldUnlockCost != null)
                {
                    return _worldUnlockCost;
                }
                var storageString = _storageManager.GetStorageString("Config_WorldUnlockCost");
                return storageString != null ? GetListInt(storageString) : new List<int>();
            }
            private set
            {
                _worldUnlockCost = value;
                var builder = new List<string>();
                foreach (var result in _worldUnlockCost)
                {
                    builder.Add(result.ToString());
                }

                _storageManager.SetStorageValue("Config_WorldUnlockCost", string.Join(",", builder.ToArray()));
            }
        }

        public int GetGemsFromTime(TimeSpan timeSpan)
        {
            // Uses TotalSeconds, so days, hours and fractional seconds all count toward the price.
            return GetGemsFromTime(timeSpan.TotalSeconds);
        }

        public int GetGemsFromTime(double seconds)
        {
            // The division is done in double. With MinutesToSkipByOneGem = 5, one gem covers 300
            // s: 300 s costs 1 gem, 301 s costs ceil(1.003) = 2 gems, and 0 s costs 0. If
            // MinutesToSkipByOneGem is 0, the quotient is infinite or NaN and Convert.ToInt32
            // throws OverflowException.
            return Convert.ToInt32(Math.Ceiling(seconds / (MinutesToSkipByOneGem * 60)));
        }

        public CostByCurrency GetPrincessExtraChamberCost()
        {
            // The price is always in gems and is taken from PrincessExtraChamberGemsCost.
            return new CostByCurrency(PrincessExtraChamberGemsCost, CostByCurrency.CostCurrency.Gems);
        }

        public void Initialize(ConfigResponse data)
        {
            // A null response returns at once, leaving cached and stored values as they were.
            if (data == null)
            {
                return;
            }

            // Each number and flag is applied only when it parses. An empty or malformed string
            // leaves the previous value, which the getter still serves from cache or storage.
            // int.TryParse here uses the current culture and integer style, so "12" parses but
            // "12.0" does not.
            if (int.TryParse(data.CoinCostForSkipOnlineLevel.Value, out var coinCostForSkipOnlineLevel))
            {
                CoinCostForSkipOnlineLevel = coinCostForSkipOnlineLevel;
            }
            if (int.TryParse(data.GemsForNextExpLevel.Value, out var gemsForNextExpLevel))
            {
                GemsForNextExpLevel = gemsForNextExpLevel;
            }
            if (int.TryParse(data.GemsForRewardedVideo.Value, out var gemsForRewardedVideo))
            {
                GemsForRewardedVideo = gemsForRewardedVideo;
            }
            if (int.TryParse(data.CoinsForDailyReward.Value, out var coinsForDailyReward))
            {
                CoinsForDailyReward = coinsForDailyReward;
            }
            // A list needs only a non-null string. Bad tokens are dropped by GetListFloat, so ""
            // replaces the list with an empty one and stores an empty string.
            if (data.MultiplierForDailyReward.Value != null)
            {
                MultiplierForDailyReward = GetListFloat(data.MultiplierForDailyReward.Value);
            }

            // bool.TryParse accepts "true" or "false" in any letter case, with surrounding
            // whitespace; values such as "1" or "yes" leave the flag unchanged.
            if (bool.TryParse(data.ForceLoadOfflineLevels.Value, out var forceLoadOfflineLevels))
            {
                ForceLoadOfflineLevels = forceLoadOfflineLevels;
            }
            if (bool.TryParse(data.ForceLoadCastleProperties.Value, out var forceLoadCastleProperties))
            {
                ForceLoadCastleProperties = forceLoadCastleProperties;
            }
            if (bool.TryParse(data.ForceLoadPrincessBalance.Value, out var forceLoadPrincessBalance))
            {
                ForceLoadPrincessBalance = forceLoadPrincessBalance;
            }
            if (bool.TryParse(data.ForceLoadBoardObjectInventory.Value, out var forceLoadBoardObjectInventory))
            {
                ForceLoadBoardObjectInventory = forceLoadBoardObjectInventory;
            }
            if (bool.TryParse(data.ForceLoadPlayerCustomization.Value, out var forceLoadPlayerCustomization))
            {
                ForceLoadPlayerCustomization = forceLoadPlayerCustomization;
            }
            if (bool.TryParse(data.ForceLoadProducts.Value, out var forceLoadProducts))
            {
                ForceLoadProducts = forceLoadProducts;
            }

            // The server's numbers are parsed with the invariant culture, whatever the device's
            // decimal separator.
            if (decimal.TryParse(data.StoreExchangeGemsToCoinsRatio.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var storeExchangeGemsToCoinsRatio))
            {
                StoreExchangeGemsToCoinsRatio = storeExchangeGemsToCoinsRatio;
            }

            // NumberStyles.Float with the invariant culture accepts "1.25" or "1.5e2" but not
            // thousands separators. ExperienceFirstLevelCapacity below is an int parse, so "100.0"
            // leaves it unchanged.
            if (float.TryParse(data.ExperienceLevelMultiplier.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var experienceLevelMultiplier))
            {
                ExperienceLevelMultiplier = experienceLevelMultiplier;
            }
            if (int.TryParse(data.ExperienceFirstLevelCapacity.Value, out var experienceFirstLevelCapacity))
            {
                ExperienceFirstLevelCapacity = experienceFirstLevelCapacity;
            }
            if (float.TryParse(data.ExperienceOfflineLevelMultiplier.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var experienceOfflineLevelMultiplier))
            {
                ExperienceOfflineLevelMultiplier = experienceOfflineLevelMultiplier;
            }
            if (float.TryParse(data.ExperienceOnlineLevelMultiplier.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var experienceOnlineLevelMultiplier))
            {
                ExperienceOnlineLevelMultiplier = experienceOnlineLevelMultiplier;
            }
            if (int.TryParse(data.LifeGemCost.Value, out var lifeGemCost))
            {
                LifeGemCost = lifeGemCost;
            }
            if (int.TryParse(data.MinutesToSkipByOneGem.Value, out var minutesToSkipByOneGem))
            {
                MinutesToSkipByOneGem = minutesToSkipByOneGem;
            }
            if (int.TryParse(data.PrincessExtraChamberGemsCost.Value, out var princessExtraChamberGemsCost))
            {
                PrincessExtraChamberGemsCost = princessExtraChamberGemsCost;
            }
            if (int.TryParse(data.PrincessExtraChamberCoinsCost.Value, out var princessExtraChamberCoinsCost))
            {
                PrincessExtraChamberCoinsCost = princessExtraChamberCoinsCost;
            }

            // The store links are assigned without a parse check, so a null or empty value from
            // the server replaces any earlier link.
            GooglePlayAppUrl = data.GooglePlayAppUrl.Value;
            AppleAppUrl = data.AppleAppUrl.Value;

            if (int.TryParse(data.InterstitialGameplayBetweenShow.Value, out var interstitialGameplayBetweenShow))
            {
                InterstitialGameplayBetweenShow = interstitialGameplayBetweenShow;
            }
            if (bool.TryParse(data.InterstitialShowOnStart.Value, out var interstitialShowOnStart))
            {
                InterstitialShowOnStart = interstitialShowOnStart;
            }

            // The three booster costs are independent; one failed parse leaves only that cost at
            // its previous value.
            if (int.TryParse(data.GhostBoosterCost.Value, out var ghostBoosterCost))
            {
                GhostBoosterCost = ghostBoosterCost;
            }
            if (int.TryParse(data.DoubleEnergyBoosterCost.Value, out var doubleEnergyBoosterCost))
            {
                DoubleEnergyBoosterCost = doubleEnergyBoosterCost;
            }
            if (int.TryParse(data.DoubleCoinsBoosterCost.Value, out var doubleCoinsBoosterCost))
            {
                DoubleCoinsBoosterCost = doubleCoinsBoosterCost;
            }

            if (bool.TryParse(data.IsExceptionLogging.Value, out var logging))
            {
                IsExceptionLogging = logging;
            }
            if (int.TryParse(data.NumberOfLifesForRewardedVideo.Value, out var numberOfLifesForRewardedVideo))
            {
                NumberOfLifesForRewardedVideo = numberOfLifesForRewardedVideo;
            }
            // The parsed list replaces the old one completely; it is not merged with it.
            if (data.LifesRegenerationTime.Value != null)
            {
                LifesRegenerationTime = GetListInt(data.LifesRegenerationTime.Value);
            }

            if (int.TryParse(data.VaultCapacityMultiplier.Value, out var vaultCapacityMultiplier))
            {
                VaultCapacityMultiplier = vaultCapacityMultiplier;
            }

            if (int.TryParse(data.CastleNameChangeCost.Value, out var castleNameChangeCost))
            {
                CastleNameChangeCost = castleNameChangeCost;
            }

            if (bool.TryParse(data.ShowTrailer.Value, out var showTrailer))
            {
                ShowTrailer = showTrailer;
            }

            // The two world lists are replaced independently, so a response that carries only one
            // of them can leave them with different lengths.
            if (data.WorldUnlockStarsRequired.Value != null)
            {
                WorldUnlockStarsRequired = GetListInt(data.WorldUnlockStarsRequired.Value);
            }
            if (data.WorldUnlockCost.Value != null)
            {
                WorldUnlockCost = GetListInt(data.WorldUnlockCost.Value);
            }
        }

        /// <summary>
        /// Splits on commas and keeps only tokens that parse with the invariant culture. For
        /// example, "1.5, 2,,x" gives [1.5, 2], because Float style allows the leading space while
        /// the empty token and "x" fail.
        /// </summary>
        private List<float> GetListFloat(string input)
        {
            var builder = new List<float>();
            var tokens = input.Split(',');
            foreach (var token in tokens)
            {
                if (float.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
                {
                    builder.Add(result);
                }
            }

            // An input with no valid token, including "", gives an empty list, never null.
            return builder;
        }

        /// <summary>
        /// Works like GetListFloat for ints, but parses with the current culture and integer style:
        /// "30, 60,2.5" gives [30, 60] because "2.5" is not an integer.
        /// </summary>
        private List<int> GetListInt(string input)
        {
            var builder = new List<int>();
            var tokens = input.Split(',');
            foreach (var token in tokens)
            {
                if (int.TryParse(token, out var result))
                {
                    builder.Add(result);
                }
            }

            return builder;
        }
    }
}
