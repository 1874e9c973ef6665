/*
 * Sender data shown in a notification: avatar frame id, friend flag and profile.
 */
using BB.Features.User.Models;

namespace BB.Features.Bsn.Notifications.Models
{
    public class BsnNotificationUserInfoModel
    {
        public int FrameId;
        public bool IsFriend;
        public UserProfileModel Profile;
    }
}
