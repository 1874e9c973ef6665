using BB.Features.Bsn.Notifications.Models;

namespace BB.Features.Bsn.Notifications.Views
{
    /// <summary>
    /// The view of the friend request notice.
    /// </summary>
    public interface IBsnInvitationNotificationView : IBsnGenericNotificationView<BsnInviteNotificationModel>
    {
    }
}
