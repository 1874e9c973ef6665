/*
 * Scheduler that does nothing on either call, so no notification is delivered.
 */
using BB.Environment;

namespace BB.Features.Notifications
{
	public class LocalNotificationsSchedulerStub : ILocalNotificationsScheduler
	{
		public void Schedule(LocalNotification[] notifications) { }

		public void CancelAll() { }
	}
}
