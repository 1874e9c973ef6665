/*
 * Holds a team chat error's message text and numeric code as plain public fields.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatErrorDto
    {
        public string message;
        public int code;
    }
}
