/*
 * Holds a chat table row for a message the local user sent. It stores the text unchanged, unlike
 * the received model, together with the post time and the sender's avatar.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatSentMessageModel : ITeamChatTableMessageTemplateModel
    {
        public TeamChatSentMessageModel(string messageId, string message, long postedAt, UserAvatarModel avatarModel)
        {
            MessageId = messageId;
            Message = message;
            PostedAt = postedAt;
            AvatarModel = avatarModel;
        }

        public string MessageId { get; }

        public string Message { get; }

        public long PostedAt { get; }
        
        public UserAvatarModel AvatarModel { get; }
    }
}
