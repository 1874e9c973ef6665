/*
 * Holds an immutable pair of a message id and the channel it belongs to, which marks a read
 * position.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatReadMessageModel
    {
        public readonly string MessageId;
        public readonly TeamChatChannelType Channel;

        public TeamChatReadMessageModel(string messageId, TeamChatChannelType channel)
        {
            MessageId = messageId;
            Channel = channel;
        }
    }
}
