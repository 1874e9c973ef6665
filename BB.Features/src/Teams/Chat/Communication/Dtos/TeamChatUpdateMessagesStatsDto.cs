/*
 * Identifies a message recorded as last seen within a given channel.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatUpdateMessagesStatsDto
    {
        public string messageId;
        public string channel;
    }
}
