/*
 * Notification that a sent invitation was accepted; the communication service marks its user info
 * as a friend.
 */
namespace BB.Features.Bsn.Notifications.Models
{
    public class BsnAcceptNotificationModel : IBsnNotificationModel
    {
        public readonly BsnNotificationUserInfoModel UserInfoModel;

        public BsnAcceptNotificationModel(BsnNotificationUserInfoModel userInfoModel)
        {
            UserInfoModel = userInfoModel;
        }
    }
}
