/*
 * Keeps counts of three booster kinds in persistent storage and reports each change. Every add or
 * remove reads the current count, writes the new one, raises BoosterCountChange with the booster
 * kind, then sends an analytics event, in that order. Counts are written as ints but read back
 * through GetStorageFloat and truncated, and a missing key counts as zero. Prices come from the
 * config manager.
 */
using Passage.Assets.Scripts.LevelBoard;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelBoosterManager : ILevelBoosterManager
    {
        private const string GhostCountKey = "LevelBoosterGhostCountKey";
        private const string DoubleEnergyCountKey = "LevelBoosterDoubleEnergyCountKey";
        private const string DoubleCoinsCountKey = "LevelBoosterDoubleCoinsCountKey";

        private readonly IStorageManager _storageManager;
        private readonly IStoreManager _storeManager;
        private readonly IAnalyticsManager _analyticsManager;
        private readonly IConfigManager _configManager;
        private readonly IEventRaiser _eventRaiser;

        public event System.EventHandler<EventArgs<BoosterTypes>> BoosterCountChange;
        public int LevelToEnabledBooster { get { return 4; } }

        public LevelBoosterManager(IStorageManager storageManager, IStoreManager storeManager, IAnalyticsManager analyticsManager, IConfigManager configManager, IEventRaiser eventRaiser)
        {
            _storageManager = storageManager;
            _storeManager = storeManager;
            _analyticsManager = analyticsManager;
            _configManager = configManager;
            _eventRaiser = eventRaiser;
        }

/// <summary>
/// Maps each booster kind to its configured cost; any other BoosterTypes value yields 0.
/// </summary>
public int GetBoosterPrice(BoosterTypes type)
        {
            switch (type)
            {
                case BoosterTypes.Ghost:
                    return _configManager.GhostBoosterCost;
                case BoosterTypes.DoubleEnergy:
                    return _configManager.DoubleEnergyBoosterCost;
                case BoosterTypes.DoubleCoins:
                    return _configManager.DoubleCoinsBoosterCost;
            }

            return 0;
        }

        /// <summary>
        /// The DoubleCoins and DoubleEnergy adders add exactly one, but this adds the given count,
        /// and it sends one analytics event whatever the count.
        /// </summary>
        public void AddGhostBooster(int count)
        {
            var current = GetGhostCount();
            current = current + count;
            _storageManager.SetStorageValue(GhostCountKey, current);

            _eventRaiser.RaiseEvent(BoosterCountChange, new EventArgs<BoosterTypes>(BoosterTypes.Ghost));
            _analyticsManager.BoostBoughtEvent(BoosterTypes.Ghost.ToString());                    
        }

        public void AddDoubleCoinsBooster()
        {
            var current = GetDoubleCoinsCount();
            ++current;
            _storageManager.SetStorageValue(DoubleCoinsCountKey, current);

            _eventRaiser.RaiseEvent(BoosterCountChange, new EventArgs<BoosterTypes>(BoosterTypes.DoubleCoins));
            _analyticsManager.BoostBoughtEvent(BoosterTypes.DoubleCoins.ToString());            
        }

        public void AddDoubleEnergyBooster()
        {
            var current = GetDoubleEnergyCount();
            ++current;
            _storageManager.SetStorageValue(DoubleEnergyCountKey,current);

            _eventRaiser.RaiseEvent(BoosterCountChange, new EventArgs<BoosterTypes>(BoosterTypes.DoubleEnergy));
            _analyticsManager.BoostBoughtEvent(BoosterTypes.DoubleEnergy.ToString());            
        }

        /// <summary>
        /// Decrements only when a booster is held. With a stored count of 0 the result would be -1,
        /// so the method logs an error and returns before storing, raising the event or recording
        /// usage. Example: a count of 2 becomes 1 and is saved; a count of 0 leaves storage
        /// unchanged.
        /// </summary>
        public void RemoveGhostBooster()
        {
            int current = GetGhostCount();
            --current;

            if (current < 0)
            {
                Debug.LogError("incorrect count of ghost boost");
                return;
            }
            _storageManager.SetStorageValue(GhostCountKey, current);
            _eventRaiser.RaiseEvent(BoosterCountChange, new EventArgs<BoosterTypes>(BoosterTypes.Ghost));
            _analyticsManager.BoostUsedEvent(BoosterTypes.Ghost.ToString());   
        }

        /// <summary>
        /// Same guard as RemoveGhostBooster: a zero count is logged and left unchanged, with no
        /// event and no analytics.
        /// </summary>
        public void RemoveDoubleCoinsBooster()
        {
            int current = GetDoubleCoinsCount();
            --current;

            if (current < 0)
            {
                Debug.LogError("incorrect count of coins boost");
                return;
            }
            _storageManager.SetStorageValue(DoubleCoinsCountKey, current);

            _eventRaiser.RaiseEvent(BoosterCountChange, new EventArgs<BoosterTypes>(BoosterTypes.DoubleCoins));
            _analyticsManager.BoostUsedEvent( BoosterTypes.DoubleCoins.ToString());
        }

        /// <summary>
        /// Same zero-count guard as the other two removers.
        /// </summary>
        public void RemoveDoubleEnergyBooster()
        {
            var current = GetDoubleEnergyCount();
            --current;

            if (current < 0)
            {
                Debug.LogError("incorrect count of energy boost");
                return;
            }
            _storageManager.SetStorageValue(DoubleEnergyCountKey, current);

            _eventRaiser.RaiseEvent(BoosterCountChange, new EventArgs<BoosterTypes>(BoosterTypes.DoubleEnergy));
            _analyticsManager.BoostUsedEvent(BoosterTypes.DoubleEnergy.ToString()); 
        }

        public int GetGhostCount()
        {
            return GetStorateIntValue(GhostCountKey);
        }

        public int GetDoubleCoinsCount()
        {
            return GetStorateIntValue(DoubleCoinsCountKey);
        }

        public int GetDoubleEnergyCount()
        {
            return GetStorateIntValue(DoubleEnergyCountKey);
        }

        /// <summary>
        /// Reads the value as a float and truncates it toward zero; a key that has never been
        /// written gives null and therefore 0.
        /// </summary>
        private int GetStorateIntValue(string key)
        {
            float? temp = _storageManager.GetStorageFloat(key);
            return temp.HasValue ? (int)temp.Value : 0;
        }
    }
}
