using BB.Features.Bsn.Notifications.Models;

namespace BB.Features.Bsn.Notifications.Views
{
    /// <summary>
    /// The view of the accepted friend request notice.
    /// </summary>
    public interface IBsnFriendNotificationView : IBsnGenericNotificationView<BsnAcceptNotificationModel>
    {
    }
}
