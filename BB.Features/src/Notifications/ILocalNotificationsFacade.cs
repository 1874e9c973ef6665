/*
 * Declares operations that add, remove, reschedule and clear local notifications, each addressed
 * by an integer id.
 */
using BB.Environment;

namespace BB.Features.Notifications
{
    public interface ILocalNotificationsFacade
    {
        void Add(LocalNotification notificationModel);
        void Remove(int id);
        void Reset(int id);
        void Reset(int id, System.DateTime deliveryTime);
        void Clear();
    }
}
