/*
 * Wraps the notification repository with logging. Adding, removing and clearing go straight to the
 * repository. Reset looks the notification up first, and an unknown id only logs a warning and
 * returns, with no exception.
 */
using BB.Environment;
using XLog;

namespace BB.Features.Notifications
{
	internal class LocalNotificationsFacade : ILocalNotificationsFacade
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LocalNotificationsFacade));

		private readonly ILocalNotificationsRepository _repository;

		public LocalNotificationsFacade(ILocalNotificationsRepository repository)
		{
			_repository = repository;
		}

		/// <summary>
		/// The repository stores by Id through the indexer, so adding an existing id replaces the
		/// earlier notification.
		/// </summary>
		public void Add(LocalNotification notification)
		{
			_repository.Add(notification);
			Log.Info($"Notification [id={notification.Id}] is added to the repository");
		}

		public void Remove(int id)
		{
			_repository.Remove(id);
			Log.Info($"Notification [id={id}] is removed from the repository");
		}

		public void Reset(int id)
		{
			if (!TryGetNotification(id, out var notification))
			{
				return;
			}

			notification.Reset();
			Log.Info($"Notification [id={id}] is reset");
		}

		/// <summary>
		/// Same lookup as Reset(int), but passes an explicit delivery time, which
		/// LocalNotificationsService uses for the daily bonus.
		/// </summary>
		public void Reset(int id, System.DateTime deliveryTime)
		{
			if (!TryGetNotification(id, out var notification))
			{
				return;
			}

			notification.Reset(deliveryTime);
			Log.Info($"Notification [id={id}] is reset");
		}

		public void Clear()
		{
			_repository.Clear();
			Log.Info("Repository was cleared");
		}

		/// <summary>
		/// Shared by both Reset overloads, so the missing-id warning always mentions reset.
		/// </summary>
		private bool TryGetNotification(int id, out LocalNotification notification)
		{
			var result = _repository.TryGet(id, out notification);
			if (!result)
			{
				Log.Warn($"Notification [id={id}] can not be reset. It doesn't exist in the repository");
			}

			return result;
		}
	}
}
