/*
 * Notification of a received friend invitation, whose sender info has IsFriend set to false.
 */
namespace BB.Features.Bsn.Notifications.Models
{
    public class BsnInviteNotificationModel : IBsnNotificationModel
    {
        public readonly BsnNotificationUserInfoModel UserInfoModel;

        public BsnInviteNotificationModel(BsnNotificationUserInfoModel userInfoModel)
        {
            UserInfoModel = userInfoModel;
        }
    }
}
