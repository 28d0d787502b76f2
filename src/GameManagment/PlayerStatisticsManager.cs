/*
 * Keeps fourteen integer player statistics, each cached in memory and saved in storage under its
 * own key. Each property reads storage the first time it is used, then serves the cached value.
 * Each setter updates the cache and storage together. The constructor subscribes to three server
 * events for completed levels. After a successful response, Initialize overwrites every statistic
 * at once from the server's PlayerStatisticsData.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment {
    public class PlayerStatisticsManager : IPlayerStatisticsManager {

        /// <summary>
        /// Each key names one stored statistic. Renaming a key makes earlier saved values
        /// unreachable, and the matching getter then falls back to 0.
        /// </summary>
        const string AttackScoreKey = "PlayerStatistics_AttackScoreKey";
        const string DefenseScoreKey = "PlayerStatistics_DefenseScoreKey";
        const string DefenseLossKey = "PlayerStatistics_DefenseLossKey";
        const string DefenseAttemptsKey = "PlayerStatistics_DefenseAttemptsKey";
        const string DefenseWinKey = "PlayerStatistics_DefenseWinKey";
        const string AttackLossKey = "PlayerStatistics_AttackLossKey";
        const string DefenseLossCoinsKey = "PlayerStatistics_DefenseLossCoinsKey";
        const string AttackSkippedKey = "PlayerStatistics_AttackSkippedKey";
        const string AttackWinKey = "PlayerStatistics_AttackWinKey";
        const string PrincessCountKey = "PlayerStatistics_PrincessCountKey";
        const string CurrentOfflineLevelKey = "PlayerStatistics_CurrentOfflineLevelKey";
        const string DefenseSkippedKey = "PlayerStatistics_DefenseSkippedKey";
        const string DefenseLossPrincessKey = "PlayerStatistics_DefenseLossPrincessKey";
        const string AttackAttemptsKey = "PlayerStatistics_AttackAttemptsKey";

        /// <summary>
        /// The single persistence backend. Every getter's first read and every setter write goes
        /// through it.
        /// </summary>
        IStorageManager _storage;

        /// <summary>
        /// A null cache means the statistic has not been read from storage yet. The getter's first
        /// access fills it, and after that storage is only written, never read again.
        /// </summary>
        int? _attackScore;
        int? _defenseScore;
        int? _defenseLoss;
        int? _defenseAttempts;
        int? _defenseWin;
        int? _attackLoss;
        int? _defenseLossCoins;
        int? _attackSkipped;
        int? _attackWin;
        int? _princessCount;
        int? _currentOfflineLevel;
        int? _defenseSkipped;
        int? _defenseLossPrincess;
        int? _attackAttempts;

        /// <summary>
        /// Statistics update whenever the server reports a completed level, so this manager must
        /// exist before those events fire in order to see them.
        /// </summary>
        public PlayerStatisticsManager(IServerManager serverManager, IStorageManager storage) {
            _storage = storage;

            serverManager.OnCompletedOfflineLevel += ServerManager_OnCompletedOfflineLevel;
            serverManager.OnCompletedOnlineLevel += ServerManager_OnCompletedOnlineLevel;
            serverManager.OnCompletedFakeOnlineLevel += ServerManager_OnCompletedFakeOnlineLevel;
        }

        /// <summary>
        /// The pattern shared by every property below: a lazy read that uses 0 as the default, plus
        /// a write-through setter. For example, on a first launch with nothing stored, AttackScore
        /// returns 0 and later reads skip storage.
        /// </summary>
        public int AttackScore {
            get {
                // A stored 0 still fills the cache, because only null means "not loaded"; so
                // storage is read at most once per statistic per instance.
                if(_attackScore == null) {
                    _attackScore = _storage.GetIntOrSetDefault(AttackScoreKey, 0);
                }

                // The cache was filled just above, so GetValueOrDefault only unwraps the value and
                // never substitutes its own default here.
                return _attackScore.GetValueOrDefault();
            }
            set {
                // The cache is set before the storage write, so the next get returns the new value
                // without rereading storage.
                _attackScore = value;
                _storage.SetStorageValue(AttackScoreKey, value);
            }
        }

        public int DefenseScore {
            get {
                if(_defenseScore == null) {
                    _defenseScore = _storage.GetIntOrSetDefault(DefenseScoreKey, 0);
                }

                return _defenseScore.GetValueOrDefault();
            }
            set {
                _defenseScore = value;
                _storage.SetStorageValue(DefenseScoreKey, value);
            }
        }

        public int DefenseLoss {
            get {
                if(_defenseLoss == null) {
                    _defenseLoss = _storage.GetIntOrSetDefault(DefenseLossKey, 0);
                }

                return _defenseLoss.GetValueOrDefault();
            }
            set {
                _defenseLoss = value;
                _storage.SetStorageValue(DefenseLossKey, value);
            }
        }

        public int DefenseAttempts {
            get {
                if(_defenseAttempts == null) {
                    _defenseAttempts = _storage.GetIntOrSetDefault(DefenseAttemptsKey, 0);
                }

                return _defenseAttempts.GetValueOrDefault();
            }
            set {
                _defenseAttempts = value;
                _storage.SetStorageValue(DefenseAttemptsKey, value);
            }
        }

        public int DefenseWin {
            get {
                if(_defenseWin == null) {
                    _defenseWin = _storage.GetIntOrSetDefault(DefenseWinKey, 0);
                }

                return _defenseWin.GetValueOrDefault();
            }
            set {
                _defenseWin = value;
                _storage.SetStorageValue(DefenseWinKey, value);
            }
        }

        public int AttackLoss {
            get {
                if(_attackLoss == null) {
                    _attackLoss = _storage.GetIntOrSetDefault(AttackLossKey, 0);
                }

                return _attackLoss.GetValueOrDefault();
            }
            set {
                _attackLoss = value;
                _storage.SetStorageValue(AttackLossKey, value);
            }
        }

        public int DefenseLossCoins {
            get {
                if(_defenseLossCoins == null) {
                    _defenseLossCoins = _storage.GetIntOrSetDefault(DefenseLossCoinsKey, 0);
                }

                return _defenseLossCoins.GetValueOrDefault();
            }
            set {
                _defenseLossCoins = value;
                _storage.SetStorageValue(DefenseLossCoinsKey, value);
            }
        }

        public int AttackSkipped {
            get {
                if(_attackSkipped == null) {
                    _attackSkipped = _storage.GetIntOrSetDefault(AttackSkippedKey, 0);
                }

                return _attackSkipped.GetValueOrDefault();
            }
            set {
                _attackSkipped = value;
                _storage.SetStorageValue(AttackSkippedKey, value);
            }
        }

        public int AttackWin {
            get {
                if(_attackWin == null) {
                    _attackWin = _storage.GetIntOrSetDefault(AttackWinKey, 0);
                }

                return _attackWin.GetValueOrDefault();
            }
            set {
                _attackWin = value;
                _storage.SetStorageValue(AttackWinKey, value);
            }
        }

        /// <summary>
        /// Same lazy-read, write-through pattern as the other statistics, keyed by
        /// PrincessCountKey.
        /// </summary>
        public int PrincessCount {
            get {
                if (_princessCount == null) {
                    _princessCount = _storage.GetIntOrSetDefault(PrincessCountKey, 0);
                }

                return _princessCount.GetValueOrDefault();
            }
            set {
                _princessCount = value;
                _storage.SetStorageValue(PrincessCountKey, value);
            }
        }

        /// <summary>
        /// Same pattern; a player with no stored value starts at offline level 0.
        /// </summary>
        public int CurrentOfflineLevel {
            get {
                if (_currentOfflineLevel == null) {
                    _currentOfflineLevel = _storage.GetIntOrSetDefault(CurrentOfflineLevelKey, 0);
                }

                return _currentOfflineLevel.GetValueOrDefault();
            }
            set {
                _currentOfflineLevel = value;
                _storage.SetStorageValue(CurrentOfflineLevelKey, value);
            }
        }

        public int DefenseSkipped {
            get {
                if(_defenseSkipped == null) {
                    _defenseSkipped = _storage.GetIntOrSetDefault(DefenseSkippedKey, 0);
                }

                return _defenseSkipped.GetValueOrDefault();
            }
            set {
                _defenseSkipped = value;
                _storage.SetStorageValue(DefenseSkippedKey, value);
            }
        }

        public int DefenseLossPrincess {
            get {
                if (_defenseLossPrincess == null) {
                    _defenseLossPrincess = _storage.GetIntOrSetDefault(DefenseLossPrincessKey, 0);
                }

                return _defenseLossPrincess.GetValueOrDefault();
            }
            set {
                _defenseLossPrincess = value;
                _storage.SetStorageValue(DefenseLossPrincessKey, value);
            }
        }

        /// <summary>
        /// Same pattern. This is the last of the fourteen statistics that Initialize assigns.
        /// </summary>
        public int AttackAttempts {
            get {
                if (_attackAttempts == null) {
                    _attackAttempts = _storage.GetIntOrSetDefault(AttackAttemptsKey, 0);
                }

                return _attackAttempts.GetValueOrDefault();
            }
            set {
                _attackAttempts = value;
                _storage.SetStorageValue(AttackAttemptsKey, value);
            }
        }

        /// <summary>
        /// Failed responses are ignored, so a server error leaves the cached and stored statistics
        /// as they were.
        /// </summary>
        void ServerManager_OnCompletedOfflineLevel(object sender, ServerResponse<CompleteOfflineLevelResponse> e) {
            if(e.IsSuccess) {
                Initialize(e.Data.PlayerStatistics);
            }
        }

        /// <summary>
        /// Online completions follow the same success-only path into Initialize.
        /// </summary>
        void ServerManager_OnCompletedOnlineLevel(object sender, ServerResponse<CompleteOnlineLevelResponse> e) {
            if(e.IsSuccess) {
                Initialize(e.Data.PlayerStatistics);
            }
        }

        /// <summary>
        /// The third completion kind, handled the same way: only on success, its PlayerStatistics
        /// replace every local value.
        /// </summary>
        void ServerManager_OnCompletedFakeOnlineLevel(object sender, ServerResponse<CompleteFakeOnlineLevelResponse> e) {
            if(e.IsSuccess) {
                Initialize(e.Data.PlayerStatistics);
            }
        }
        /// <summary>
        /// Assigns through the property setters, so each field is both cached and written to
        /// storage. Callers get a full overwrite, not a merge.
        /// </summary>
        public void Initialize(PlayerStatisticsData playerStatistics) {
            // A success response that carries no statistics leaves all fourteen values untouched
            // instead of zeroing them.
            if(playerStatistics == null) {
                return;
            }

            // The assignment order has no dependencies; each setter touches only its own cache
            // field and key.
            AttackScore = playerStatistics.AttackScore;
            DefenseScore = playerStatistics.DefenseScore;
            DefenseLoss = playerStatistics.DefenseLoss;
            DefenseAttempts = playerStatistics.DefenseAttempts;
            DefenseWin = playerStatistics.DefenseWin;
            AttackLoss = playerStatistics.AttackLoss;
            DefenseLossCoins = playerStatistics.DefenseLossCoins;
            AttackSkipped = playerStatistics.AttackSkipped;
            AttackWin = playerStatistics.AttackWin;
            PrincessCount = playerStatistics.PrincessCount;
            CurrentOfflineLevel = playerStatistics.CurrentOfflineLevel;
            DefenseSkipped = playerStatistics.DefenseSkipped;
            DefenseLossPrincess = playerStatistics.DefenseLossPrincess;
            AttackAttempts = playerStatistics.AttackAttempts;
        }
    }
}
