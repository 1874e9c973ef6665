/*
 * Pairs a batch of chat messages with per-channel unread statistics.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatMessagesHistoryModel
    {
        public TeamChatMessageModel[] Messages;
        public TeamChatStatsMessageModel[] UnreadStats;
    }
}
