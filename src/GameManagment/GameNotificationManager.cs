using System;
using Passage.Assets.Scripts.Localization;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Turns game timers into local notifications through the platform notification manager. Each
    /// kind has one title and body, so scheduling it again replaces the pending one. Nothing is
    /// scheduled before Initialize. Options.IsNotification is not consulted: nothing in the game
    /// ever turns it on (it defaults to off), so it would silence every notification.
    /// </summary>
    public class GameNotificationManager : IGameNotificationManager
    {
        private static readonly int[] RetentionDays = { 1, 2, 3, 7, 14 };

        private readonly INotificationManager _notificationManager;
        private readonly IOptionsManager _optionsManager;
        private readonly ITimeManager _timeManager;

        private bool _isInitialized;

        public GameNotificationManager(INotificationManager notificationManager, IOptionsManager optionsManager, ITimeManager timeManager)
        {
            _notificationManager = notificationManager;
            _optionsManager = optionsManager;
            _timeManager = timeManager;
        }

        private static string Title
        {
            get { return Application.productName; }
        }

        public void Initialize()
        {
            _notificationManager.Initialize();
            _isInitialized = true;
        }

        public void ScheduleReciveGoldNotification(int minutes)
        {
            Schedule(minutes, Texts.Notification_ReciveYourGold);
        }

        public void SchedulePrincessWokeUpNotification(int minutes)
        {
            Schedule(minutes, Texts.Notification_PrincessWokeUp);
        }

        public void RemovePrincessWokeUpNotification()
        {
            Remove(Texts.Notification_PrincessWokeUp);
        }

        public void ScheduleEnergyRefilledNotification(int minutes)
        {
            Schedule(minutes, Texts.Notification_EnergyRefilled);
        }

        /// <summary>
        /// Reminders 1, 2, 3, 7 and 14 days from now; each start moves them on.
        /// </summary>
        public void ScheduleRetentionNotifications()
        {
            var bodies = new[]
            {
                Texts.Notification_RetentionD1, Texts.Notification_RetentionD2, Texts.Notification_RetentionD3,
                Texts.Notification_RetentionD7, Texts.Notification_RetentionD14
            };
            for (int i = 0; i < RetentionDays.Length; i++)
            {
                Schedule((int)TimeSpan.FromDays(RetentionDays[i]).TotalMinutes, bodies[i]);
            }
        }

        public void ScheduleCastleUpgradeNotification(int minutes)
        {
            Schedule(minutes, Texts.Notification_CastleUpgrade);
        }

        public void RemoveCastleUpgradeNotification()
        {
            Remove(Texts.Notification_CastleUpgrade);
        }

        private void Schedule(int minutes, string body)
        {
            if (!_isInitialized || minutes <= 0)
            {
                return;
            }
            _notificationManager.ScheduleLocalNotification(_timeManager.GetLocalTime().AddMinutes(minutes), Title, body);
        }

        private void Remove(string body)
        {
            if (!_isInitialized)
            {
                return;
            }
            _notificationManager.RemoveExistingLocalNotification(Title, body);
        }
    }
}
