/*
 * Holds the princess balance table and answers per-rank lookups for loot, wake-up time and repick
 * costs. Initialize either takes fresh data and saves it in serialized form, or, when given null,
 * restores Data from storage. Every lookup maps the rank to a category name and indexes Data with
 * it, so Initialize must run before any lookup.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.Ftux.MainStory;

namespace Passage.Assets.Scripts.GameManagment {
    public class PrincessBalanceManager : IPrincessBalanceManager {
        const string PrincessBalanceKey = "Princess_PrincessBalanceKey";
        const string IsPrincessBalanceLoadedKey = "Princess_IsPrincessBalanceLoadedKey";

        readonly ISerializer _serializer;
        readonly IConfigManager _configManager;
        readonly IStorageManager _storageManager;

        /// <summary>
        /// Null until first read; after that it mirrors the stored flag or the value Initialize
        /// set.
        /// </summary>
        bool? _isPrincessBalanceLoaded;

        public PrincessBalanceManager(ISerializer serializer, IConfigManager configManager, IStorageManager storageManager) {
            _serializer = serializer;
            _configManager = configManager;
            _storageManager = storageManager;
        }

        public bool IsPrincessBalanceLoaded {
            get {
                if (_isPrincessBalanceLoaded == null) {
                    // A missing stored flag reads as false.
                    _isPrincessBalanceLoaded = _storageManager.GetStorageBoolean(IsPrincessBalanceLoadedKey).GetValueOrDefault();
                }
                return _isPrincessBalanceLoaded.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Stays null until Initialize runs. The lookups below dereference it without checks.
        /// </summary>
        public PrincessBalanceData Data { get; private set; }

        public void Initialize(PrincessBalanceData princessBalance) {
            if (princessBalance != null) {
                // The data is saved before the loaded flag is set.
                _storageManager.SetStorageValue(PrincessBalanceKey, _serializer.Serialize(princessBalance));
                Data = princessBalance;

                _isPrincessBalanceLoaded = true;
                _storageManager.SetStorageValue(IsPrincessBalanceLoadedKey, _isPrincessBalanceLoaded.GetValueOrDefault());
            }
            else {
                // The loaded flag is not changed on this path. If nothing was stored, Data is
                // whatever the serializer returns for that string.
                Data = _serializer.Deserialize<PrincessBalanceData>(_storageManager.GetStorageString(PrincessBalanceKey));
            }
        }

        public PrincessLootData GetPrincessLootData(int princessRank) {
            return GetBalanceCategory(princessRank).Loot;
        }

        /// <summary>
        /// Costs gems from the balance category's own wake-up time, without the timer override used
        /// in GetPrincessWakeUpTime.
        /// </summary>
        public int GetPrincessWakeUpSpeedUpCost(int princessRank) {
            return _configManager.GetGemsFromTime(GetBalanceCategory(princessRank).WakeUpTimeInSeconds);
        }

        public int GetPrincessWakeUpTime(int princessRank) {
            // When the story context disables the wake-up timer, every rank gets the fixed 900
            // instead of its balance value.
            if(MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.DisableWakeUpTimer) {
                return 900;
            }

            return GetBalanceCategory(princessRank).WakeUpTimeInSeconds;
        }

        public int GetPrincessDrawTryAgainGemsCost(int princessRank) {
            return GetBalanceCategory(princessRank).GemsRepick;
        }

        public int GetPrincessDrawTryAgainCoinsCost(int princessRank) {
            return GetBalanceCategory(princessRank).CoinsRepick;
        }

        /// <summary>
        /// Data is indexed by category name, so a rank with no matching category fails here.
        /// </summary>
        PrincessBalanceCategory GetBalanceCategory(int princessRank) {
            return Data[PrincessRankToObsoletePrincessCategoryName(princessRank)];
        }

        /// <summary>
        /// For example, rank 2 becomes "Princess2".
        /// </summary>
        string PrincessRankToObsoletePrincessCategoryName(int princessRank) {
            return $"Princess{princessRank}";
        }
    }
}
