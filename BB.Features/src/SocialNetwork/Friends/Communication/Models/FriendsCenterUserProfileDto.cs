/*
 * Profile fields for one user: avatar, frame, name, online state, level, access level, fbId and
 * last activity; MitzyFriendProfileDto extends it with one more field.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    public class FriendsCenterUserProfileDto
    {
        public UserAvatarDto avatar;
        public int frameId;
        public string name;
        public bool online;
        public int level;
        public int accessLevel;
        public string fbId;
        public long lastActivity;
        public string defaultFacebookFirstName;
    }
}
