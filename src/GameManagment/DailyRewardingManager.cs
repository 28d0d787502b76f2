/*
 * Computes a daily coin reward from elapsed server time and a streak counter, and saves the last
 * reward time and the streak day through the storage manager. Initialize must run first. It loads
 * the stored timestamp, or on first run saves the current server time, so no reward is offered
 * until a day has passed, and it loads the stored day. GetDailyReward offers a reward only when
 * more than 24 hours have passed, and resets the streak to 0 after more than 48 hours. Reward or
 * DoubleReward then grants the coins, advances the day and saves both values.
 */
using System;
using Passage.Assets.Scripts.Ftux.MainStory;
namespace Passage.Assets.Scripts.GameManagment
{
    public class DailyReward{
        public DailyReward(int day, float multiplier, int value)
        {
            Day = day;
            Multiplier = multiplier;
            Value = value;
        }
        public int Day { get; private set; }
        public float Multiplier { get; private set; }
        public int Value{ get; private set; }
    }
    public class DailyRewardingManager : IDailyRewardingManager
    {
        private const string LastDailyRewardedKey = "DailyRewarding_LastDailyRewarded";
        private const string DailyRewardingDayKey = "DailyRewarding_Day";
        private readonly IStoreManager _storeManager;
        private readonly IStorageManager _storageManager;
        private readonly ITimeManager _timeManager;
        private readonly IConfigManager _configManager;
        private DateTime lastDailyRewarded;
        private int day;

        public DailyRewardingManager(IStoreManager storeManager, IStorageManager storageManager, ITimeManager timeManager, IConfigManager configManager)
        {
            _storeManager = storeManager;
            _storageManager = storageManager;
            _timeManager = timeManager;
            _configManager = configManager;
        }

        public void Initialize()
        {
            var lastDailyRewardedValue = _storageManager.GetStorageTimeStamp(LastDailyRewardedKey);
            if (lastDailyRewardedValue == null)
            {
                lastDailyRewardedValue = _timeManager.GetServerTime();
                _storageManager.SetStorageValue(LastDailyRewardedKey, lastDailyRewardedValue.Value);
            }
            lastDailyRewarded = lastDailyRewardedValue.Value;

            var dayValue = _storageManager.GetStorageFloat(DailyRewardingDayKey);
            // The day is read back as a float and truncated; when nothing is stored the streak
            // starts at 0.
            day = (int)(dayValue ?? 0);
                       
        }

        public DailyReward GetDailyReward()
        {
            // With the story flag off, no reward is offered, whatever the elapsed time.
            if(!MainStoryProvider.PersistentContext.Output.DailyRewardingEnabled)
            {
                return null;
            }
            var currentTime = _timeManager.GetServerTime();
            var timeSinceLastReward = currentTime - lastDailyRewarded;
            // The comparison is strict, so exactly 24 hours since the last reward is not yet
            // enough.
            if (timeSinceLastReward.TotalHours > 24)
            {
                if(timeSinceLastReward.TotalHours > 48)
                {
                    // This reset only changes the field. It reaches storage only when Reward runs,
                    // so a skipped reward leaves the stored day unchanged.
                    day = 0;
                }
                var multiplier = GetMultiplier(day);
                // The cast truncates any fraction. For example, with 100 coins and multipliers
                // {1,2,3,4,5}, day 2 gives multiplier 3 and a value of 300.
                var value = (int)(_configManager.CoinsForDailyReward * multiplier);
                return new DailyReward(day, multiplier, value);     
            }
            return null;
        }

        public void Reward(DailyReward reward)
        {
            Reward(reward.Value);
        }

        public void DoubleReward(DailyReward reward)
        {
            // The streak still advances only once, as for a normal reward.
            Reward(reward.Value * 2);
        }

        private void Reward(int numberOfCoins)
        {
            lastDailyRewarded = _timeManager.GetServerTime();
            // The day is incremented before the tag is built, so the first reward, claimed on day
            // 0, is tagged dailyReward_1.
            day++;
            var comment = string.Format("dailyReward_{0}", day);
            _storeManager.GiveCoins(numberOfCoins,ResourceItemType.DailyReward, comment);
            _storageManager.SetStorageValue(LastDailyRewardedKey, lastDailyRewarded);
            _storageManager.SetStorageValue(DailyRewardingDayKey, day);
        }


        private float GetMultiplier(int day)
        {
            if (day < 0) return 0;
            var list = _configManager.MultiplierForDailyReward;
            // Days past the end of the list use the last multiplier. With five entries, day 7 gets
            // the same multiplier as day 4.
            if (day > list.Count - 1) return list[list.Count - 1];
            return list[day];
        }
    }
}
