/*
 * Fills the notification facade for an authenticated session. It first loads definitions from
 * static data and from the featured-system game config, then sets the daily bonus delivery time.
 * While it lives, it resets the "we miss you" notification on launch and resume, resets the daily
 * bonus one on each collection, and adds notifications again whenever the config updates. Dispose
 * unsubscribes everything and clears the repository, which is a singleton shared with
 * LocalNotificationsManager, so the session's notifications stop being scheduled.
 */
using System;
using System.Linq;
using BB.Environment;
using BB.Features.Composition.Infra;
using BB.Features.Communication.StaticData;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Models;
using BB.Features.FeaturedSystem;
using BB.Features.Notifications.FeaturedSystemConfiguration;

namespace BB.Features.Notifications
{
	internal class LocalNotificationsService : IAuthScopeInitializer, IDisposable
	{
		private readonly IStaticDataRepository _staticDataRepository;
		private readonly ILocalNotificationsFacade _facade;
		private readonly LocalNotificationsSettings _settings;
		private readonly IFeaturedSystemGameConfigs _gameConfigs;
		private readonly IDailyBonusFacade _dailyBonusFacade;
		private readonly GameEventAggregator _gameEventAggregator;

		public LocalNotificationsService(IStaticDataRepository staticDataRepository, ILocalNotificationsFacade facade, LocalNotificationsSettings settings, IFeaturedSystemGameConfigs gameConfigs, IDailyBonusFacade dailyBonusFacade, GameEventAggregator gameEventAggregator)
		{
			_staticDataRepository = staticDataRepository;
			_facade = facade;
			_settings = settings;
			_gameConfigs = gameConfigs;
			_dailyBonusFacade = dailyBonusFacade;
			_gameEventAggregator = gameEventAggregator;
			
			InitializeStaticDataNotifications();
			InitializeGameConfigNotifications();
			// Must run after the two loaders, because Reset only finds notifications already
			// added; otherwise it just logs a warning.
			InitializeDailyBonusNotifications();
		}

		public void Dispose()
		{
			_dailyBonusFacade.BonusCollected -= DailyBonusFacadeOnBonusCollected;
			_gameConfigs.LocalNotifications.Updated -= OnLocalNotificationsConfigUpdated;
			_gameEventAggregator.GameLaunched.Unsubscribe(OnGameLaunched);
			_gameEventAggregator.GameResumed.Unsubscribe(OnGameResumed);
			
			_facade.Clear();
		}

		private void InitializeStaticDataNotifications()
		{
			AddNotifications(_staticDataRepository.LocalNotifications.Values.ToArray());
			_gameEventAggregator.GameLaunched.Subscribe(OnGameLaunched);
			_gameEventAggregator.GameResumed.Subscribe(OnGameResumed);
		}

		private void InitializeGameConfigNotifications()
		{
			// A config not loaded yet is skipped here, and the Updated handler below adds its
			// notifications once it arrives.
			if (_gameConfigs.LocalNotifications.Config != null)
			{
				AddNotifications(_gameConfigs.LocalNotifications.Config.local_mobile_notifications);
			}
			_gameConfigs.LocalNotifications.Updated += OnLocalNotificationsConfigUpdated;
		}
		
		private void InitializeDailyBonusNotifications()
		{
			// NextDate is converted to local time to match the DateTime.Now comparison in
			// LocalNotificationsManager.
			_facade.Reset(_settings.DailyBonuNotificationId, _dailyBonusFacade.DailyBonus.NextDate.ToLocalTime());
			_dailyBonusFacade.BonusCollected += DailyBonusFacadeOnBonusCollected;
		}

		private void OnLocalNotificationsConfigUpdated(LocalNotificationsConfig config)
		{
			// An update re-adds each DTO, and an entry with an existing id replaces the stored
			// notification.
			AddNotifications(config.local_mobile_notifications);
		}

		private void DailyBonusFacadeOnBonusCollected(DailyBonusModel dailyBonusModel)
		{
			_facade.Reset(_settings.DailyBonuNotificationId);
		}

		private void OnGameLaunched()
		{
			ResetWeMissYouNotification();
		}

		private void OnGameResumed()
		{
			ResetWeMissYouNotification();
		}

		private void ResetWeMissYouNotification()
		{
			_facade.Reset(_settings.WeMissYouNotificationId);
		}

		/// <summary>
		/// Each DTO's time is read as seconds, so a time of 3600 becomes a one-hour TimeSpan. A
		/// null array throws in the foreach.
		/// </summary>
		private void AddNotifications(Communication.StaticData.Dto.LocalMobileNotificationDto[] notificationDtos)
		{
			foreach (var notificationDto in notificationDtos)
			{
				var message = new LocalNotificationMessage(notificationDto.title, notificationDto.message,
					notificationDto.badge, notificationDto.extra);
				var notification = new LocalNotification(notificationDto.id,
					TimeSpan.FromSeconds(notificationDto.time), message);

				_facade.Add(notification);
			}
		}
	}
}
