using BB.Features.Bsn.Notifications.Models;

namespace BB.Features.Bsn.Notifications.Views
{
    /// <summary>
    /// The view of the sync-friends notice.
    /// </summary>
    public interface IBsnSyncFriendsNotificationView : IBsnGenericNotificationView<BsnSyncFriendNotificationModel>
    {
    }
}
