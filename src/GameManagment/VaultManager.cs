/*
 * Computes how full a coin vault is from one stored timestamp: the server time it was last
 * emptied. Fill grows linearly from that timestamp and reaches capacity after one regeneration
 * period. Capacity and that period come from the current castle properties. Initialize must run
 * before GetVault or Collect. Both read the timestamp's value without a null check. Collect pays
 * out and resets the timestamp to now. Steal moves the timestamp forward in proportion to the
 * coins taken. Both schedule a gold notification using the period in whole minutes.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    public class VaultManager : IVaultManager
    {
        private const string VaultLastCheckTimeKey = "VaultLastCheckTime";
        private readonly IStorageManager _storageManager;        
        private readonly ITimeManager _timeManager;
        private readonly ICastleManager _castleManager;
        private readonly IStoreManager _storeManager;
        private readonly IGameNotificationManager _gameNotificationManager;

        public VaultManager(IStorageManager storageManager, ITimeManager timeManager, ICastleManager castleManager, IStoreManager storeManager, IGameNotificationManager gameNotificationManager)
        {
            _storageManager = storageManager;
            _timeManager = timeManager;
            _castleManager = castleManager;
            _storeManager = storeManager;
            _gameNotificationManager = gameNotificationManager;
        }

        public void Initialize()
        {
            var lastCheckTime = _storageManager.GetStorageTimeStamp(VaultLastCheckTimeKey);
            if (lastCheckTime == null)
            {
                // With no stored timestamp, it is set one day back, so the vault reads full
                // whenever the period is a day or less.
                var now = _timeManager.GetServerTime();
                _storageManager.SetStorageValue(VaultLastCheckTimeKey, now.AddDays(-1));
            }
        }

        public VaultResult GetVault()
        {            
            var lastCheckTime = _storageManager.GetStorageTimeStamp(VaultLastCheckTimeKey);
            var now = _timeManager.GetServerTime();
            var vaultCapacity = GetVaultCapacity();
            var vaultRegenerationTimeInSeconds = GetVaultRegenerationTimeInSeconds();

            // Example: capacity 500, period 300 s, 150 s elapsed gives rate 0.5 and value 250. The
            // rate is capped at 1 but has no lower bound.
            var totalSeconds = (float)(now - lastCheckTime.Value).TotalSeconds;
            var actualRate = Math.Min(totalSeconds / (float)vaultRegenerationTimeInSeconds, 1f);
            var actualValue = (int)Math.Floor(vaultCapacity * actualRate);

            return new VaultResult(actualValue, actualRate);
        }

        public void Collect()
        {
            var vaultResult = GetVault();
            // An empty vault leaves the timestamp and the notifications untouched.
            if (vaultResult.Value == 0)
            {
                return;
            }

            var now = _timeManager.GetServerTime();
            var vaultRegenerationTimeInMinutes = GetVaultRegenerationTimeInMinutes();
            // Прибавка времени. Сбросить счётчик при снятии
            _storageManager.SetStorageValue(VaultLastCheckTimeKey, now);
            _storeManager.GiveCoins(vaultResult.Value, ResourceItemType.Vault, "vault");

            // Проверить расписание. Отсчёт с момента последнего снятия средств
            _gameNotificationManager.ScheduleRetentionNotifications();            
            _gameNotificationManager.ScheduleReciveGoldNotification(vaultRegenerationTimeInMinutes);
        }

        public void Steal(int coins)
        {
            var lastCheckTime = _storageManager.GetStorageTimeStamp(VaultLastCheckTimeKey);
            var now = _timeManager.GetServerTime();
            var vaultRegenerationTimeInSeconds = GetVaultRegenerationTimeInSeconds();

            // With no stored timestamp, Steal changes nothing.
            if (lastCheckTime != null)
            {
                // A full vault counts from one regeneration period ago, and the clock moves by the
                // stolen share of capacity: 100 of 500 coins moves it by a fifth of a period.
                var vaultCapacity = GetVaultCapacity();
                var fullSince = now.AddSeconds(-vaultRegenerationTimeInSeconds);
                // A timestamp older than one period is treated as exactly full, so extra waiting
                // does not earn extra coins.
                var startTime = lastCheckTime.Value < fullSince ? fullSince : lastCheckTime.Value;
                var newTime = startTime.AddSeconds(vaultCapacity > 0 ? (double)vaultRegenerationTimeInSeconds * coins / vaultCapacity : 0);
                // If the move would pass now, the vault reads empty instead of going below zero.
                if (newTime > now)
                {
                    newTime = now;
                }

                _storageManager.SetStorageValue(VaultLastCheckTimeKey, newTime);

                var vaultRegenerationTimeInMinutes =  GetVaultRegenerationTimeInMinutes();
                _gameNotificationManager.ScheduleReciveGoldNotification(vaultRegenerationTimeInMinutes);
            }

           
        }

        public int GetVaultCapacity()
        {
            return _castleManager.CurrentCastlePropertyValue[CastlePropertyType.VaultCapacity].Value;
        }

        private int GetVaultRegenerationTimeInMinutes()
        {
            // Integer division truncates: 300 s gives 5 minutes, 90 s gives 1.
            return GetVaultRegenerationTimeInSeconds() / 60;
        }

        private int GetVaultRegenerationTimeInSeconds()
        {
            var vaultCapacity = GetVaultCapacity();
            var vaultRegenerationTime = _castleManager.CurrentCastlePropertyValue[CastlePropertyType.VaultRegenerationTime].Value;

            // Integer arithmetic. Capacity 500 with a property value of 100 gives 500 * 60 / 100 =
            // 300 seconds. The property must be nonzero.
            return vaultCapacity * 60/vaultRegenerationTime;
        }
    }
}
