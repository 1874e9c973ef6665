/*
 * Unread count for one channel, with a flag for whether own messages were excluded.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatStatsMessagesDto
    {
        public string channel;
        public int unreadCount;
        public bool ownMessagesExcluded;
    }
}
