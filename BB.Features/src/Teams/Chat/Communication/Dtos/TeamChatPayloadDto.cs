/*
 * Message payload; for posted messages, key holds the message text.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatPayloadDto
    {
        public string key;
        public string userId;
    }
}
