#nullable enable
namespace BB.Features.Bsn.Notifications.Infrastructure
{
	/// <summary>
	/// Gives the asset path of each notification view.
	/// </summary>
	public interface IBsnNotificationsPathResolver
	{
		string GetAcceptNotificationViewPath();
		string GetInviteNotificationViewPath();
		string GetConsentNotificationViewPath();
		string GetSyncFriendsNotificationViewPath();
	}
}
