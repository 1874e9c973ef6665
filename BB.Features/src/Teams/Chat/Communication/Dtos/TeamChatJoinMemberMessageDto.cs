/*
 * Carries a member-added notification: the added user's id, message id and profile.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatJoinMemberMessageDto
    {
        public string addedUserId;
        public string messageId;
        public TeamChatUserProfileDto userProfile;
    }
}
