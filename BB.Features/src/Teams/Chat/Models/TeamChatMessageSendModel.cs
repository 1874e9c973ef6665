/*
 * Carries the id, type and text of an outgoing chat message.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatMessageSendModel
    {
        public string MessageId;
        public string MessageType;
        public string Message;
    }
}
