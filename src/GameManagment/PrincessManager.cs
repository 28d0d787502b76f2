/*
 * Tracks sleeping princesses and sleeping-chamber capacity in storage. The sleeping list is stored
 * as one serialized string. Each operation reads it fresh, changes the copy it got, and writes the
 * whole list back, so no list is kept in memory. Chamber capacity is a fixed base plus a purchased
 * count stored as a float. Waking a princess stamps its wake-up time from server time, schedules a
 * notification and raises OnWakeUpSleepingPrincess.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public class PrincessManager : IPrincessManager {
        /// <summary>
        /// Public so other code can address the same stored list.
        /// </summary>
        public const string SleepingPrincessesStorageKey = "SleepingPrincessesKey";
        const string SleepingPrincessesExtraChambersKey = "SleepingPrincessesExtraChambersKey";
        const string PrincessPointsKey = "PrincessPointsKey";

        /// <summary>
        /// Capacity ranges from 3 chambers up to 3 + 3 = 6.
        /// </summary>
        const int DefaultChambersCount = 3;
        const int MaxExtraChambersCount = 3;

        readonly ISerializer _serializer;
        readonly IStorageManager _storageManager;
        readonly ITimeManager _timeManager;
        readonly IGameNotificationManager _gameNotificationManager;
        readonly IPrincessBalanceManager _princessBalanceManager;
        readonly IEventRaiser _eventRaiser;

        public event EventHandler<EventArgs> OnWakeUpSleepingPrincess;

        public PrincessManager(ISerializer serializer, IStorageManager storageManager, ITimeManager timeManager,
                               IGameNotificationManager gameNotificationManager, IPrincessBalanceManager princessBalanceManager,
                               IEventRaiser eventRaiser) {
            _serializer = serializer;
            _storageManager = storageManager;
            _timeManager = timeManager;
            _gameNotificationManager = gameNotificationManager;
            _princessBalanceManager = princessBalanceManager;
            _eventRaiser = eventRaiser;
        }

        /// <summary>
        /// Returns a new deserialized list on every call, so changes to it persist only once they
        /// are serialized back. A missing or empty string yields an empty list.
        /// </summary>
        public List<SleepingPrincessInfo> GetSleepingPrincesses() {
            var rawSleepingPrincesses = _storageManager.GetStorageString(SleepingPrincessesStorageKey);
            if(!string.IsNullOrEmpty(rawSleepingPrincesses)) {
                return _serializer.Deserialize<List<SleepingPrincessInfo>>(rawSleepingPrincesses);
            }

            return new List<SleepingPrincessInfo>();
        }

        /// <summary>
        /// For example, 2 purchased extra chambers give 3 + 2 = 5.
        /// </summary>
        public int GetChambersCount() {
            return DefaultChambersCount + GetPurchasedExtraChambers();
        }

        /// <summary>
        /// For example, 5 chambers with 3 sleeping princesses leave 2 empty.
        /// </summary>
        public int GetEmptyChambers() {
            return GetChambersCount() - GetSleepingPrincesses().Count;
        }

        /// <summary>
        /// For example, 1 purchased chamber leaves 3 - 1 = 2 still available to buy.
        /// </summary>
        public int GetAvailableExtraChambers() {
            return MaxExtraChambersCount - GetPurchasedExtraChambers();
        }

        /// <summary>
        /// The count is stored as a float, and the cast truncates it; a missing value counts as 0.
        /// </summary>
        int GetPurchasedExtraChambers() {
            var extraChambers = _storageManager.GetStorageFloat(SleepingPrincessesExtraChambersKey);
            return extraChambers != null ? (int) extraChambers.Value : 0;
        }

        public int GetPrincessPoints() {
            var princessPoints = _storageManager.GetStorageFloat(PrincessPointsKey);
            return princessPoints != null ? (int) princessPoints.Value : 0;
        }

        /// <summary>
        /// Wake-up time and speed-up cost are captured from the balance when the princess is saved,
        /// so later balance changes do not alter existing entries.
        /// </summary>
        public void SaveSleepingPrincess(int princessRank) {
            var sleepingPrincess = new SleepingPrincessInfo(
                                              Guid.NewGuid(),
                                              princessRank,
                                              _princessBalanceManager.GetPrincessWakeUpTime(princessRank),
                                              _princessBalanceManager.GetPrincessWakeUpSpeedUpCost(princessRank));

            // Read, append, write: the stored list grows by exactly one entry.
            var sleepingPrincesses = GetSleepingPrincesses();
            sleepingPrincesses.Add(sleepingPrincess);

            _storageManager.SetStorageValue(SleepingPrincessesStorageKey, _serializer.Serialize(sleepingPrincesses));
        }

        public void WakeUpSleepingPrincess(string guid) {
            var sleepingPrincesses = GetSleepingPrincesses();

            foreach (var sleepingPrincess in sleepingPrincesses) {
                if (sleepingPrincess.Guid == guid) {
                    // WakeUpTime is set only here, to server time plus the sleep duration. Before
                    // this call a princess has no wake-up time.
                    sleepingPrincess.WakeUpTime = _timeManager.GetServerTime().AddSeconds(sleepingPrincess.SleepTimeInSeconds);

                    _storageManager.SetStorageValue(SleepingPrincessesStorageKey, _serializer.Serialize(sleepingPrincesses));
                    // Integer division turns seconds into minutes. For example, 3600 becomes 60
                    // and 90 becomes 1.
                    _gameNotificationManager.SchedulePrincessWokeUpNotification(sleepingPrincess.SleepTimeInSeconds / 60);
                    _eventRaiser.RaiseEvent(OnWakeUpSleepingPrincess, () => new EventArgs());
                    // Only the first entry with a matching Guid is woken. An unknown Guid changes
                    // nothing, and no event is raised.
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the entire stored list with the caller's list, without checking it.
        /// </summary>
        public void ForceUpdateWakeUpTime(List<SleepingPrincessInfo> sleepingPrincesses) {
            _storageManager.SetStorageValue(SleepingPrincessesStorageKey, _serializer.Serialize(sleepingPrincesses));
        }

        /// <summary>
        /// Removes whatever entry the list's Remove matches and saves the list even when nothing
        /// was removed.
        /// </summary>
        public void RemoveSleepingPrincess(SleepingPrincessInfo sleepingPrincess) {
            var sleepingPrincesses = GetSleepingPrincesses();
            sleepingPrincesses.Remove(sleepingPrincess);
            _storageManager.SetStorageValue(SleepingPrincessesStorageKey, _serializer.Serialize(sleepingPrincesses));
        }

        public void Skip30MinutesSleepingPrincess(SleepingPrincessInfo sleepingPrincess) {
            var sleepingPrincesses = GetSleepingPrincesses();
            // A null argument returns before anything is written.
            if (sleepingPrincess == null) {
                return;
            }

            foreach (var sleepingPrincessInfo in sleepingPrincesses) {
                if (sleepingPrincessInfo.Guid == sleepingPrincess.Guid) {
                    // Only princesses that already have a wake-up time are moved earlier. For
                    // example, a wake-up at 10:45 becomes 10:15.
                    if (sleepingPrincessInfo.WakeUpTime != null) {
                        sleepingPrincessInfo.WakeUpTime = sleepingPrincessInfo.WakeUpTime.Value.AddMinutes(-30);
                        // Mirrors the new time onto the caller's object so it matches storage
                        // without a reread.
                        sleepingPrincess.WakeUpTime = sleepingPrincessInfo.WakeUpTime;
                    }
                    break;
                }
            }
            // Saves even when no Guid matched, which rewrites the list unchanged.
            _storageManager.SetStorageValue(SleepingPrincessesStorageKey, _serializer.Serialize(sleepingPrincesses));
        }

        public void PurchaseExtraChamber() {
            var extraChambers = _storageManager.GetStorageFloat(SleepingPrincessesExtraChambersKey);
            // The first purchase stores 1, and each later purchase adds one to the stored value.
            if (extraChambers == null) {
                extraChambers = 1;
            }
            else {
                extraChambers++;
            }

            _storageManager.SetStorageValue(SleepingPrincessesExtraChambersKey, extraChambers.GetValueOrDefault());
        }
    }
}
