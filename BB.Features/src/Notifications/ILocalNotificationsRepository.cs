/*
 * Declares a store of local notifications keyed by integer id. Lookup uses a Try pattern that
 * reports absence through its bool result.
 */
using System.Collections.Generic;
using BB.Environment;

namespace BB.Features.Notifications
{
    public interface ILocalNotificationsRepository
    {
        void Add(LocalNotification notification);
        bool TryGet(int id, out LocalNotification notification);
        void Remove(int id);
        void Clear();
        IEnumerable<LocalNotification> List();
    }
}
