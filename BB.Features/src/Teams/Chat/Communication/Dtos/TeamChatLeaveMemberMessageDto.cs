/*
 * Carries a member-removed notification: the removed user's id, message id and profile.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatLeaveMemberMessageDto
    {
        public string removedUserId;
        public string messageId;
        public TeamChatUserProfileDto userProfile;
    }
}
