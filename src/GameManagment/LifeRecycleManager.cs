/*
 * Tracks life regeneration over time and the penalty for a started game. Lives regenerate from a
 * stored timestamp: while the balance is below capacity, elapsed life periods since that timestamp
 * are granted and the timestamp is cleared, and every change to it is announced through
 * OnRegenerationLifeTimeChanged. The constructor hooks the store's lives event so each balance
 * change reruns regeneration and may schedule a refill notification. A persisted flag set by
 * SetRemoveLifeAfterStartGame makes the next Initialize take one life unless it was cleared first.
 * Premium mode turns off the event reaction and the flag handling.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LifeRecycleManager : ILifeRecycleManager
    {
        private readonly IStoreManager _store;
        private readonly IStorageManager _storage;
        private readonly IAttributeManager _attribute;
        private readonly ITimeManager _time;
        private readonly IVersionManager _versionManager;
        private readonly IGameNotificationManager _gameNotificationManager;

        // key for local storage
        private const string LifeRegenerationTimeKey = "life_regeneration_time";

        private const string RemoveLifeAfterStartGameKey = "RemoveLifeAfterStartGameKey";

        public event EventHandler<Passage.Assets.Scripts.EventArgs<DateTime?>> OnRegenerationLifeTimeChanged;

        public LifeRecycleManager(IStoreManager store, IStorageManager storage, IAttributeManager attribute,
                                  ITimeManager time, IVersionManager versionManager, IGameNotificationManager gameNotificationManager)
        {
            _store = store;
            // Subscribed here so balance changes made anywhere through the store rerun
            // regeneration.
            _store.OnLivesChanged += _store_OnLifesChanged;
            _storage = storage;
            _attribute = attribute;
            _time = time;
            _versionManager = versionManager;
            _gameNotificationManager = gameNotificationManager;
        }

        private void _store_OnLifesChanged(object sender, CurrencyChangedEventArgs<int> e)
        {
            if (_versionManager.PremiumMode)
            {
                return;
            }
            
            RegenerateLife();
            SendNotification();
        }

        public void Initialize()
        {
            CheckAndRemoveLifeIfRequired();
        }

        /// <summary>
        /// Below capacity, the first call stores the current server time as the start; once more
        /// than one life period has passed, elapsed minutes over period minutes, rounded, are
        /// granted, capped at the missing lives. For example, a 30-minute period with 75 minutes
        /// elapsed gives 2.5, which banker's rounding makes 2; with 95 minutes and only 2 lives
        /// missing, 3 is capped to 2.
        /// </summary>
        public void RegenerateLife()
        {
            var actualLife = _store.GetLivesBalance();
            var maxLifeCapacity = _attribute.GetMaxLifeCapacity();
            if (actualLife < maxLifeCapacity)
            {
                var lifePeriod = _attribute.GetLifePeriod();
                var time = _time.GetServerTime();
                var passedTime = time - GetOrCreateIfIsNullLifeRegenerationTime(time);
                if (passedTime > lifePeriod) //add life
                {
                    var count = (int)Math.Round(passedTime.TotalMinutes / lifePeriod.TotalMinutes, 0);
                    var maxLifeCount = maxLifeCapacity - actualLife;
                    if (count > maxLifeCount)
                    {
                        count = maxLifeCount;
                    }
                    // The timestamp is cleared rather than advanced, so time beyond the granted
                    // periods is not carried over; a new start is stored on the next call that
                    // finds the balance still below capacity.
                    RemoveRegenerationLifeTime();
                    _store.GiveLives(count, ResourceItemType.Time, "regenerate");
                }
            }
            else
            {
                // At or above capacity no countdown is kept, and listeners receive null.
                RemoveRegenerationLifeTime();
            }
        }


        // nullable - return null if there is no lifeRegenerationTime
        public DateTime? GetLifeRegenerationTime()
        {
            return _storage.GetStorageTimeStamp(LifeRegenerationTimeKey);
        }

        public TimeSpan GetLifeRegenerationTimeSpan()
        {
            var lifePeriod = _attribute.GetLifePeriod();
            // Without a stored timestamp GetValueOrDefault yields DateTime.MinValue, so the result
            // is a large negative span.
            var passedTime = _time.GetServerTime() - GetLifeRegenerationTime().GetValueOrDefault();
            return lifePeriod - passedTime;
        }

        public void SetRemoveLifeAfterStartGame()
        {
            if (_versionManager.PremiumMode)
            {
                return;
            }

            _storage.SetStorageValue(RemoveLifeAfterStartGameKey, true);
        }

        public void DisableRemoveLifeAfterStartGame()
        {
            if (_versionManager.PremiumMode)
            {
                return;
            }

            _storage.SetStorageValue(RemoveLifeAfterStartGameKey, false);
        }

        private DateTime GetOrCreateIfIsNullLifeRegenerationTime(DateTime currentTime)
        {
            var lifeRegenerationTime = _storage.GetStorageTimeStamp(LifeRegenerationTimeKey);
            if (lifeRegenerationTime == null)
            {
                lifeRegenerationTime = currentTime;
                SetRegenerationLifeTime(lifeRegenerationTime);
            }
            return lifeRegenerationTime.Value;
        }

        private void SetRegenerationLifeTime(DateTime? lifeRegenerationTime)
        {
            _storage.SetStorageValue(LifeRegenerationTimeKey, lifeRegenerationTime.Value);
            InvokeOnRegenerationLifeTimeChanged(new Passage.Assets.Scripts.EventArgs<DateTime?>(lifeRegenerationTime));
        }

        private void RemoveRegenerationLifeTime()
        {
            _storage.RemoveStorageValue(LifeRegenerationTimeKey);
            InvokeOnRegenerationLifeTimeChanged(new Passage.Assets.Scripts.EventArgs<DateTime?>(null));
        }

        private void SendNotification()
        {
            var actualLife = _store.GetLivesBalance();
            if (actualLife == 0)
            {
                var maxLifeCapacity = _attribute.GetMaxLifeCapacity();
                var lifePeriod = _attribute.GetLifePeriod();
                // Time to refill completely from empty, in minutes: for example, capacity 5 with a
                // 30-minute period schedules 150.
                var notificationLifeRefillingTime = (int)(maxLifeCapacity * lifePeriod.TotalMinutes);
                _gameNotificationManager.ScheduleEnergyRefilledNotification(notificationLifeRefillingTime);
            }
        }

        private void InvokeOnRegenerationLifeTimeChanged(Passage.Assets.Scripts.EventArgs<DateTime?> args)
        {
            // Copying the delegate first keeps a handler removed on another thread between the
            // check and the call from causing a null reference.
            var handler = OnRegenerationLifeTimeChanged;
            if (handler != null) handler(this, args);
        }

        private void CheckAndRemoveLifeIfRequired()
        {
            if (_versionManager.PremiumMode)
            {
                return;
            }
            
            // Reads the persisted flag, defaulting to false when it has never been stored.
            var lifeRemoveAfterStartGame = _storage.GetBooleanOrSetDefault(RemoveLifeAfterStartGameKey, false);
            if (lifeRemoveAfterStartGame)
            {
                // The flag is cleared before the life is taken, so one flagged start costs at most
                // one life however often Initialize runs.
                DisableRemoveLifeAfterStartGame();

                // if current life is zero, don't remove more
                var currentLifeValue = _store.GetLivesBalance();
                if (currentLifeValue > 0)
                {
                    _store.TakeLives(1, ResourceItemType.Time, "regenerate");
                }
            }
        }
    }
}
