/*
 * Author profile attached to chat messages, holding the avatar id, avatar type and display name.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatUserProfileDto
    {
        public string avatarId;
        public string avatarType;
        public string name;
    }
}
