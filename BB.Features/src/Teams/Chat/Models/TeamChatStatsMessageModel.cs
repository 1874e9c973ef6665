/*
 * Gives one channel's unread message count, and says whether the user's own messages were excluded
 * from it.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatStatsMessageModel
    {
        public TeamChatChannelType Channel;
        public int UnreadCount;
        public bool OwnMessagesExcluded;
    }
}
