// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications): no
// device is reached. A sent notification is kept in NotificationManager.Scheduled until it is
// cancelled; nothing is ever shown. The plugin's NotificationParams is in the game's own files.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Star,
    }

    /// <summary>One notification sent and not yet cancelled.</summary>
    public class ScheduledNotification
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public Color SmallIconColor;
        public NotificationIcon SmallIcon;
    }

    public static class NotificationManager
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        private static int _lastId;

        /// <summary>Keeps the notification and returns its id; ids start at 1 and are never reused.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            var notification = new ScheduledNotification
            {
                Id = ++_lastId,
                Delay = delay,
                Title = title,
                Message = message,
                SmallIconColor = smallIconColor,
                SmallIcon = smallIcon,
            };
            Scheduled.Add(notification);
            return notification.Id;
        }

        /// <summary>Drops the notification with this id; an unknown id is ignored.</summary>
        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }
    }
}
