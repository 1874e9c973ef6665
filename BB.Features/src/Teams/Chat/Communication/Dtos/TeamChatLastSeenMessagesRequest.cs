/*
 * Request body listing the messages to be recorded as last seen.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatLastSeenMessagesRequest
    {
        public TeamChatUpdateMessagesStatsDto[] lastSeenMessages;
    }
}
