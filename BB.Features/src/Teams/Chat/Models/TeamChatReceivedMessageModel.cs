/*
 * Holds a chat table row for a message posted by another member, with avatar and member name. The
 * displayed Message is built once in the constructor by putting the member name in front of the
 * raw text, and the raw text is not kept.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatReceivedMessageModel : ITeamChatTableMessageTemplateModel
    {
        public readonly string PostedBy;

        public TeamChatReceivedMessageModel(
            string messageId,
            string message,
            string postedBy,
            long postedAt,
            UserAvatarModel avatarModel,
            string memberName)
        {
            MessageId = messageId;
            // For example, memberName "X" and message "hi" give Message "X: hi".
            Message = $"{memberName}: {message}";
            PostedBy = postedBy;
            PostedAt = postedAt;
            AvatarModel = avatarModel;
            MemberName = memberName;
        }

        public string MessageId { get; }

        public string Message { get; }

        public long PostedAt { get; }

        public UserAvatarModel AvatarModel { get; }

        public string MemberName { get; }
    }
}
