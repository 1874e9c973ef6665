/*
 * System message with empty text and id, reachable only through the shared Default instance
 * because its constructor is private.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatSystemMessageNewModel : TeamChatSystemMessageModelBase
    {
        public static readonly TeamChatSystemMessageNewModel Default = new TeamChatSystemMessageNewModel(string.Empty, string.Empty);

        private TeamChatSystemMessageNewModel(string message, string messageId) : base(message, messageId)
        {
        }
    }
}
