/*
 * Device notifications: exposes the device token as raw bytes, schedules a local notification for
 * a date, and removes one matched by title and body.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface INotificationManager
    {
        byte[] DeviceToken { get; }
        void Initialize();
        void ScheduleLocalNotification(DateTime date, string title, string body);
        void RemoveExistingLocalNotification(string title, string body);
    }
}
