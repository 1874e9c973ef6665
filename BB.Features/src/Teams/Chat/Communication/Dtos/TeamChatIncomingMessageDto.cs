/*
 * Carries a pushed batch of wall messages with the category, wall and response time.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatIncomingMessageDto
    {
        public string category;
        public string wall;
        public long responseTsMs;
        public TeamChatMessageDto[] messages;
    }
}
