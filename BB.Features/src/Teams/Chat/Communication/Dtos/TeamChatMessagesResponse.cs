/*
 * History response for a wall, holding its messages and per-channel unread counts on top of the
 * common teams error response.
 */
using BB.Features.Teams.Common.Communication.Dtos;

namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatMessagesResponse : TeamsErrorResponse
    {
        public string category;
        public string wall;
        public long responseTsMs;
        public TeamChatMessageResponseDto[] messages;
        public TeamChatStatsMessagesDto[] unreadStats;
    }
}
