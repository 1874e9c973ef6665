/*
 * Keeps the scheduler in step with the game lifecycle. Launch and resume cancel every scheduled
 * notification, and pause and close hand the scheduler only the stored notifications whose
 * delivery time is still ahead. Launch and resume subscribe with SubscribeWithReplay, while close
 * and pause use a plain Subscribe. Dispose removes all four handlers.
 */
using System;
using System.Collections.Generic;
using BB.Environment;
using BB.Features.Composition.Infra;

namespace BB.Features.Notifications
{
	internal class LocalNotificationsManager : IRootScopeInitializer, IDisposable
	{
		private readonly ILocalNotificationsRepository _repository;
		private readonly ILocalNotificationsScheduler _scheduler;
		private readonly GameEventAggregator _gameEventAggregator;

		public LocalNotificationsManager(ILocalNotificationsRepository repository, ILocalNotificationsScheduler scheduler, GameEventAggregator gameEventAggregator)
		{
			_repository = repository;
			_scheduler = scheduler;
			_gameEventAggregator = gameEventAggregator;

			Initialize();
		}

		public void Dispose()
		{
			_gameEventAggregator.GameLaunched.Unsubscribe(OnGameLaunched);
			_gameEventAggregator.GameClosed.Unsubscribe(OnGameClosed);
			_gameEventAggregator.GameResumed.Unsubscribe(OnGameResumed);
			_gameEventAggregator.GamePaused.Unsubscribe(OnGamePaused);
		}

		private void Initialize()
		{
			_gameEventAggregator.GameLaunched.SubscribeWithReplay(OnGameLaunched);
			_gameEventAggregator.GameClosed.Subscribe(OnGameClosed);
			_gameEventAggregator.GameResumed.SubscribeWithReplay(OnGameResumed);
			_gameEventAggregator.GamePaused.Subscribe(OnGamePaused);
		}

		private void OnGameLaunched()
		{
			CancelAll();
		}

		private void OnGameClosed() 
		{
			Schedule();
		}

		private void OnGameResumed()
		{
			CancelAll();
		}

		private void OnGamePaused()
		{
			Schedule();
		}

		/// <summary>
		/// Builds a fresh array on each pause or close, so the scheduler gets the full current set
		/// each time, not a diff.
		/// </summary>
		private void Schedule()
		{
			var notifications = new List<LocalNotification>();
			foreach (var notification in _repository.List())
			{
				// Compares against DateTime.Now, so DeliveryTime is treated as local time. A
				// delivery at 10:00 with now at 10:05 gives a negative span and is dropped, and
				// exactly zero is dropped too.
				var timeTillDelivery = notification.DeliveryTime - DateTime.Now;
				if (timeTillDelivery > TimeSpan.Zero)
				{
					notifications.Add(notification);
				}
			}

			// Called even when nothing qualifies, in which case the scheduler receives an empty
			// array.
			_scheduler.Schedule(notifications.ToArray());
		}

		private void CancelAll()
		{
			_scheduler.CancelAll();
		}
	}
}
