/*
 * Plain mutable data naming a blocked user and the avatar to show for them.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Chat.Moderation.Models
{
    public class BlockedUserModel
    {
        public string UserId;
        public string UserName;
        public UserAvatarModel Avatar;
    }
}
