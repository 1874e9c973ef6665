/*
 * Holds a chat table row that has only a message id and text; the chat view shows it as the
 * not-sent row with retry and remove actions.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatReplyMessageModel : ITeamChatTableTemplateModel
    {
        public TeamChatReplyMessageModel(string messageId, string message)
        {
            MessageId = messageId;
            Message = message;
        }

        public string MessageId { get; }

        public string Message { get; }
    }
}
