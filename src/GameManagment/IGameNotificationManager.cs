/*
 * Declares local notification scheduling, with most calls delaying by a count of minutes. The
 * princess wake-up and castle upgrade notifications also have a remove call.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IGameNotificationManager
    {
        void Initialize();
        void ScheduleReciveGoldNotification(int minutes);
        void SchedulePrincessWokeUpNotification(int minutes);
        void RemovePrincessWokeUpNotification();
        void ScheduleEnergyRefilledNotification(int minutes);
        void ScheduleRetentionNotifications();
        void ScheduleCastleUpgradeNotification(int minutes);
        void RemoveCastleUpgradeNotification();
    }
}
