/*
 * Featured-system game config that carries the local mobile notification DTOs that
 * LocalNotificationsService adds to the facade.
 */
using BB.Features.Communication.StaticData.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Notifications.FeaturedSystemConfiguration
{
	public class LocalNotificationsConfig : GameConfigBase
	{
		public LocalMobileNotificationDto[] local_mobile_notifications;
	}
}
