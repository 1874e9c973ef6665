/*
 * Queues notification callbacks tagged by type and plays them one at a time, holding back any
 * whose type is blocked by a lock. Locks come from the Disable overloads as a global count plus a
 * count per type, and each returned handle undoes its lock on dispose and restarts processing.
 * Every Disable, TurnOff and Hide call cancels the shared token, which ends the callback now
 * showing and the pass that is running it. ProcessNotifications then starts a new pass, which
 * reads the token again. The semaphore lets only one pass walk the queue at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Utils;
using static XLog.LogManager;
using Log = XLog.Logger;

namespace BB.Features.InGameNotifications
{
	
	public class NotificationService : INotificationService
	{
		private int _totalLocksCount = 0;
		private readonly List<KeyValuePair<NotificationType, Func<CancellationToken, Task>>> _notifications = new List<KeyValuePair<NotificationType, Func<CancellationToken, Task>>>();
		private readonly RepeatableCancellationTokenSource _repeatableCancellationTokenSource = new RepeatableCancellationTokenSource();
		private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
		private readonly Dictionary<NotificationType, int> _locksCountByType = new Dictionary<NotificationType, int>();
		/// <summary>
		/// Any global lock from the parameterless Disable blocks every type.
		/// </summary>
		private bool IsActive => _totalLocksCount == 0;
		private bool _disposed;
		private static readonly Log Log = Default.GetLogger(nameof(NotificationService));

		public void AddNotification(NotificationType type, Func<CancellationToken, Task> showNotificationTask)
		{
			if (_disposed)
			{
				return;
			}

			// The entry is queued even when its type is blocked, and it waits until a later pass
			// finds its type unlocked.
			_notifications.Add(new KeyValuePair<NotificationType, Func<CancellationToken, Task>>(type, showNotificationTask));
			ProcessNotifications();
		}

		public IDisposable Disable()
		{
			_totalLocksCount++;
			_repeatableCancellationTokenSource.Cancel();
			return new DisposableSource(() =>
			{
				_totalLocksCount--;
				TurnOnNotifications();
			});
		}

		public IDisposable Disable(NotificationType type)
		{
			if (!_locksCountByType.ContainsKey(type))
			{
				_locksCountByType.Add(type, 0);
			}

			// Cancelling ends whatever is showing now, even when it has a different type.
			_repeatableCancellationTokenSource.Cancel();
			_locksCountByType[type]++;

			return new DisposableSource(() =>
			{
				_locksCountByType[type]--;
				TurnOnNotifications();
			});
		}

		public IDisposable Disable(params NotificationType[] types)
		{
			foreach (var type in types)
			{
				if (!_locksCountByType.ContainsKey(type))
				{
					_locksCountByType.Add(type, 0);
				}

				_locksCountByType[type]++;
			}

			_repeatableCancellationTokenSource.Cancel();

			return new DisposableSource(() =>
			{
				foreach (var type in types)
				{
					_locksCountByType[type]--;
				}
				TurnOnNotifications();
			});
		}

		public void TurnOnNotifications()
		{
			if (_disposed)
			{
				return;
			}

			_repeatableCancellationTokenSource.Cancel();
			ProcessNotifications();
		}

		public void TurnOffNotifications(NotificationType type)
		{
			if (_disposed)
			{
				return;
			}

			_repeatableCancellationTokenSource.Cancel();
			// Drops every queued entry of this type; the one showing, whatever its type, is ended
			// by the cancel above.
			_notifications.RemoveAll(x => x.Key == type);

			ProcessNotifications();
		}

		public void HideCurrentNotification()
		{
			_repeatableCancellationTokenSource.Cancel();
			TurnOnNotifications();
		}

		public void Dispose()
		{
			_repeatableCancellationTokenSource.Dispose();
			_semaphore.Dispose();
			_disposed = true;
		}

		[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
		private async void ProcessNotifications()
		{
			if (_disposed)
			{
				return;
			}

			// The token is read before waiting, so a cancel while this pass waits for the
			// semaphore makes it return without walking the queue.
			var token = _repeatableCancellationTokenSource.Token;
			try
			{
				await _semaphore.WaitAsync(token);
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested)
			{
				return;
			}

			var index = 0;
			try
			{
				if (token.IsCancellationRequested)
				{
					return;
				}

				while (index != _notifications.Count)
				{
					var notification = _notifications[index];
					
					if (IsNotificationsAvailableToShow(notification.Key))
					{
						// The entry is removed before its callback runs, so index now points at
						// the next entry. Example: with queue [A blocked, B], A keeps index 0 and
						// index becomes 1; B is removed and shown, then index 1 equals count 1 and
						// the loop ends.
						_notifications.RemoveAt(index);
						await notification.Value(token);
						// After a cancel this pass stops, and the remaining entries wait for a
						// later pass.
						if (token.IsCancellationRequested)
						{
							return;
						}
					}
					else
					{
						index++;
					}
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				Log.Error($"Index was out of range. Index is {index}. Count of notifications is {_notifications.Count}");
			}
			finally
			{
				// After Dispose the semaphore is already disposed, so it is not released.
				if (!_disposed)
				{
					_semaphore.Release();
				}
			}
		}

		private bool IsNotificationsAvailableToShow(NotificationType type)
		{
			if (!IsActive)
			{
				return false;
			}

			// A type that was never locked has no entry here and counts as unlocked.
			if (_locksCountByType.TryGetValue(type, out var lockCount) && lockCount != 0)
			{
				return false;
			}

			return true;
		}
	}
}
