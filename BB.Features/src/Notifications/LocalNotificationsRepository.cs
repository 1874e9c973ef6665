/*
 * In-memory store of local notifications keyed by their Id, with no persistence.
 */
using System.Collections.Generic;
using BB.Environment;

namespace BB.Features.Notifications
{
	internal class LocalNotificationsRepository : ILocalNotificationsRepository 
	{
		private readonly Dictionary<int, LocalNotification> _notifications = new Dictionary<int, LocalNotification>();
		
		public void Add(LocalNotification notification)
		{
			// The indexer overwrites an entry with the same Id instead of throwing, as
			// Dictionary.Add would.
			_notifications[notification.Id] = notification;
		}

		public bool TryGet(int id, out LocalNotification notification)
		{
			return _notifications.TryGetValue(id, out notification);
		}
		
		public void Remove(int id)
		{
			// Removing an unknown id does nothing.
			_notifications.Remove(id);
		}
		
		public void Clear()
		{
			_notifications.Clear();
		}
		
		public IEnumerable<LocalNotification> List()
		{
			// Returns the live values view rather than a copy, so changing the dictionary while a
			// caller enumerates it throws InvalidOperationException.
			return _notifications.Values;
		}
	}
}
