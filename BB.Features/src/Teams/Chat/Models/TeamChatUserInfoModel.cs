/*
 * Plain holder of a chat user's avatar model and display name.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatUserInfoModel
    {
        public UserAvatarModel AvatarModel;
        public string Name;
    }
}
