/*
 * Notification carrying a friend count, which the sync view uses to pick singular or plural text.
 */
namespace BB.Features.Bsn.Notifications.Models
{
    public class BsnSyncFriendNotificationModel : IBsnNotificationModel
    {
        public readonly int FriendsCount;

        public BsnSyncFriendNotificationModel(int friendsCount)
        {
            FriendsCount = friendsCount;
        }
    }
}
