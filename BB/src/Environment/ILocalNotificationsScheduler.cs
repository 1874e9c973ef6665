/*
 * Schedules a batch of local notifications given as an array, or cancels all of them.
 */
namespace BB.Environment
{
    public interface ILocalNotificationsScheduler
    {
        void Schedule(LocalNotification[] notifications);
        void CancelAll();
    }
}
