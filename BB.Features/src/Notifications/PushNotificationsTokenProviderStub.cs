/*
 * Push token provider with no token. It reports the status as NotDetermined and finishes
 * initialization at once.
 */
using System.Threading.Tasks;
using BB.Environment;
using BB.Notifications;
using Core.Utils;

namespace BB.Features.Notifications
{
	public class PushNotificationsTokenProviderStub : IPushNotificationsTokenProvider
	{
		public string Token => null;
		public Task<NotificationsStatus> GetNotificationsStatusAsync()
			=> Task.FromResult(NotificationsStatus.NotDetermined);
		public Task InitializeAsync() => TaskUtils.CompletedTask;
	}
}
