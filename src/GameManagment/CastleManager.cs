/*
 * Keeps, for each castle property, an array of upgrade steps and the current level index into it.
 * Both are persisted as serialized strings under fixed storage keys and reloaded by the
 * constructor. Initialize replaces the step tables with server-supplied data. Upgrading takes two
 * calls: UpgradeCastleProperty stores one pending upgrade with its end time and schedules a
 * notification. UpgradeCastlePropertyDone then raises the level and clears that record.
 * GetUpgradeCastlePropertyInfo reports the remaining time in between.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class CastleManager:ICastleManager
    {
        private readonly ISerializer _serializer;
        private readonly IStorageManager _storageManager;
        private readonly IVersionManager _versionManager;
        private readonly ITimeManager _timeManager;
        private readonly IGameNotificationManager _gameNotificationManager;
        /// <summary>
        /// Stays null until SetLifeRecycleManager is called, so that call must happen before an
        /// Energy upgrade completes.
        /// </summary>
        private ILifeRecycleManager _lifeRecycleManager;
        
        public CastleManager(ISerializer serializer, IStorageManager storageManager, IVersionManager versionManager, ITimeManager timeManager, IGameNotificationManager gameNotificationManager)
        {
            _serializer = serializer;
            _storageManager = storageManager;
            _versionManager = versionManager;
            _timeManager = timeManager;
            _gameNotificationManager = gameNotificationManager;
            // Loads the tables first, because SetCurrentCastleProperty returns early when there
            // are none.
            ResetItems();
            SetCurrentCastleProperty();
        }

        public void SetLifeRecycleManager(ILifeRecycleManager lifeRecycleManager)
        {
            _lifeRecycleManager = lifeRecycleManager;
        }

        public Dictionary<CastlePropertyType, CastlePropertyItemUpgrade[]> CastlePropertyItems { get; private set; }

        public Dictionary<CastlePropertyType, int> CurrentCastlePropertyLevel { get; private set; }

        public Dictionary<CastlePropertyType, CastlePropertyItemUpgrade> CurrentCastlePropertyValue
        {
            get
            {
                // A new dictionary is built on every access, so callers reading several properties
                // may cache one result; each value is the upgrade step at the property's current
                // level index.
                var model = new Dictionary<CastlePropertyType, CastlePropertyItemUpgrade>();
                foreach (var pair in CastlePropertyItems)
                    model.Add(pair.Key,pair.Value[CurrentCastlePropertyLevel[pair.Key]]);
                return model;
            }
        }

        private bool? _isCastlePropertiesLoaded;
        /// <summary>
        /// Reads storage only on first access and caches the flag; Initialize later sets the cache
        /// directly.
        /// </summary>
        public bool IsCastlePropertiesLoaded { get { if (!_isCastlePropertiesLoaded.HasValue) { _isCastlePropertiesLoaded = _storageManager.GetStorageBoolean(IsCastlePropertiesLoadedKey); } return _isCastlePropertiesLoaded.GetValueOrDefault(); }  }


        public void Initialize(CastlePropertyItem[] castleProperties)
        {
            if (castleProperties == null || castleProperties.Length <= 0) return;
            // The raw array is persisted before rebuilding, so the constructor can restore the
            // same tables on the next run.
            _storageManager.SetStorageValue(CastlePropertyItemsKey,_serializer.Serialize(castleProperties));
            ResetItems(castleProperties);
            SetCurrentCastleProperty();
            // Set only after tables and levels are in place; null or empty input leaves the flag
            // and all state untouched.
            _isCastlePropertiesLoaded = true;
            _storageManager.SetStorageValue(IsCastlePropertiesLoadedKey, _isCastlePropertiesLoaded.GetValueOrDefault());
        }

        public void UpgradeCastleProperty(CastlePropertyType propertyType)
        {
            var currentLevelIndex = CurrentCastlePropertyLevel[propertyType];
            var property = CastlePropertyItems[propertyType];
            // A next step exists only when the array length is at least current index + 2; at the
            // last level nothing is stored or scheduled.
            if (property.Length < currentLevelIndex + 2) return;
            var waitingTime = property[currentLevelIndex + 1].WaitingTime;
            // The end time uses server time plus the next step's waiting time in seconds, so the
            // remaining time survives restarts.
            var endTime = _timeManager.GetServerTime().AddSeconds(waitingTime);
            var value = new UpgradeCastlePropertyStorageValue(propertyType,endTime);

            _storageManager.SetStorageValue(UpgradeCastlePropertyKey, _serializer.Serialize(value));

            // The waiting time is passed divided by 60, i.e. in minutes.
            _gameNotificationManager.ScheduleCastleUpgradeNotification(waitingTime / 60);
        }

        public void UpgradeCastlePropertyDone(CastlePropertyType propertyType)
        {
            var property = CastlePropertyItems[propertyType];
            // Same bound as UpgradeCastleProperty, but here reaching the last level throws instead
            // of returning.
            if (property.Length < CurrentCastlePropertyLevel[propertyType] + 2) throw new Exception(string.Format("nie można zwiększyć poziomu {0} - osiągnięto maksimum", propertyType));

            CurrentCastlePropertyLevel[propertyType]++;
            // The whole level dictionary is saved, not just the changed entry.
            _storageManager.SetStorageValue(CurrentCastlePropertyLevelKey, _serializer.Serialize(CurrentCastlePropertyLevel));

            // Clearing the pending record makes GetUpgradeCastlePropertyInfo return the empty pair
            // again.
            _storageManager.RemoveStorageValue(UpgradeCastlePropertyKey);

            _gameNotificationManager.RemoveCastleUpgradeNotification();

            // A higher Energy level changes the life capacity read by AttributeManager, so lives
            // are regenerated immediately.
            if (propertyType == CastlePropertyType.Energy)
            {
                _lifeRecycleManager.RegenerateLife();
            }
        }

        /// <summary>
        /// Returns a null key with a zero TimeSpan when no upgrade is pending, and a zero TimeSpan
        /// when the end time has passed; at server time 10:00 with an end time of 10:05, the time
        /// left is 5 minutes.
        /// </summary>
        public KeyValuePair<CastlePropertyType?, TimeSpan> GetUpgradeCastlePropertyInfo()
        {
            var serializedInfo = _storageManager.GetStorageString(UpgradeCastlePropertyKey);
            if (!string.IsNullOrEmpty(serializedInfo))
            {
                var info = _serializer.Deserialize<UpgradeCastlePropertyStorageValue>(serializedInfo);
                var timeLeft = new TimeSpan();
                var serverTime = _timeManager.GetServerTime();
                if (serverTime <= info.EndTime)
                {
                    timeLeft = info.EndTime.Subtract(serverTime);
                }
                return new KeyValuePair<CastlePropertyType?, TimeSpan>(info.PropertyType, timeLeft);
            }
            return new KeyValuePair<CastlePropertyType?, TimeSpan>();
        }

        public int GetDoorCount()
        {
            // Falls back to 3 doors when the loaded tables have no Doors entry.
            if (!CurrentCastlePropertyValue.ContainsKey(CastlePropertyType.Doors))
                return 3;
            return CurrentCastlePropertyValue[CastlePropertyType.Doors].Value;
        }

        private void ResetItems(CastlePropertyItem[] castlePropertyItems = null)
        {
            if (castlePropertyItems == null)
            {
                castlePropertyItems =
                    _serializer.Deserialize<CastlePropertyItem[]>(_storageManager.GetStorageString(CastlePropertyItemsKey));    
            }

            // When nothing was stored, CastlePropertyItems keeps its previous value (null on first
            // construction).
            if (castlePropertyItems == null) return;
            CastlePropertyItems = new Dictionary<CastlePropertyType, CastlePropertyItemUpgrade[]>();
            foreach (var item in castlePropertyItems)
                CastlePropertyItems.Add(item.PropertyType, item.Upgrades);
        }

        private void SetCurrentCastleProperty()
        {
            if (CastlePropertyItems == null || CastlePropertyItems.Count == 0) return;
            var value = _serializer.Deserialize<Dictionary<CastlePropertyType, int>>(_storageManager.GetStorageString(CurrentCastlePropertyLevelKey));
            // On first run, every listed property starts at level 0, and this default is persisted
            // so later loads find it.
            if (value == null)
            {
                value = new Dictionary<CastlePropertyType, int>
                {
                    {CastlePropertyType.VaultCapacity, 0},
                    {CastlePropertyType.VaultRegenerationTime, 0},
                    {CastlePropertyType.BoardSize, 0},
                    {CastlePropertyType.BoardObjectCount, 0},
                    {CastlePropertyType.Energy, 0},
                    {CastlePropertyType.Doors, 0}
                };
                _storageManager.SetStorageValue(CurrentCastlePropertyLevelKey,_serializer.Serialize(value));
            }
            CurrentCastlePropertyLevel = value;
        }

        /// <summary>
        /// Marked serializable so the serializer can write it as the pending-upgrade storage
        /// string.
        /// </summary>
        [Serializable]
        private class UpgradeCastlePropertyStorageValue
        {
            public CastlePropertyType PropertyType;
            public DateTime EndTime;

            public UpgradeCastlePropertyStorageValue(CastlePropertyType propertyType, DateTime endTime)
            {
                PropertyType = propertyType;
                EndTime = endTime;
            }
        }

        /// <summary>
        /// Keys under which tables, the pending upgrade, current levels and the loaded flag live in
        /// storage.
        /// </summary>
        private const string CastlePropertyItemsKey = "CastlePropertyItemsStorageKey";
        private const string UpgradeCastlePropertyKey = "UpgradeCastlePropertyStorageKey";
        private const string CurrentCastlePropertyLevelKey = "CurrentCastlePropertyLevelStorageKey";
        private const string IsCastlePropertiesLoadedKey = "IsCastlePropertiesLoaded";
    }
}
