/*
 * Base for system rows in the chat table, carrying the message text and message id set once at
 * construction.
 */
namespace BB.Features.Teams.Chat.Models
{
    public abstract class TeamChatSystemMessageModelBase : ITeamChatTableTemplateModel
    {
        protected TeamChatSystemMessageModelBase(string message, string messageId)
        {
            Message = message;
            MessageId = messageId;
        }

        public string MessageId { get; }

        public string Message { get; }
    }
}
