/*
 * Builds an INotificationManager through a single Create method.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface INotificationManagerFactory
    {
        INotificationManager Create();
    }
}
