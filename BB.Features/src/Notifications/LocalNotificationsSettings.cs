/*
 * Reads the daily bonus and "we miss you" notification ids from dynamic config once, when the
 * object is constructed.
 */
using DynamicConfig;

namespace BB.Features.Notifications
{
	internal class LocalNotificationsSettings
	{
		public readonly int DailyBonuNotificationId;
		public readonly int WeMissYouNotificationId;

		public LocalNotificationsSettings(IDynamicConfig dynamicConfig)
		{
			DailyBonuNotificationId = dynamicConfig.Get<int>("local_notifications:daily_bonus_notification_id");
			WeMissYouNotificationId = dynamicConfig.Get<int>("local_notifications:we_miss_you_notification_id");
		}
	}
}
