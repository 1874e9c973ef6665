/*
 * Request body for posting a chat message with its type and payload.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatMessagePostRequest
    {
        public string messageId;
        public string messageType;
        public TeamChatPayloadDto payload;
    }
}
