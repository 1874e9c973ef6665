#nullable enable
namespace BB.Features.Bsn.Notifications.Communication
{
	/// <summary>
	/// Start and Stop mark when notifications are received and are expected to be called as a pair.
	/// </summary>
	public interface IBsnNotificationsCommunicationService
	{
		void Start();
		void Stop();
	}
}
