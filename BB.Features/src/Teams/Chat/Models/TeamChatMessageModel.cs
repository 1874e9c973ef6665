/*
 * Describes one chat message. It can carry plain text, the poster's user info, or the list of
 * members tied to a gift-help request.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatMessageModel
    {
        public string Category;
        public string TeamId;
        public TeamChatChannelType Channel;
        public string MessageId;
        public TeamChatMessageType MessageType;
        public string PostedBy;
        public long PostedAtTsMs;

        public string Message;

        public TeamChatUserInfoModel UserInfo;

        public TeamChatUserInfoModel[] GiftHelpUsers;
    }
}
