/*
 * Request carrying the channel names to fetch, joined into one comma-separated string.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatMessagesRequest
    {
        public string channels;
    }
}
