/*
 * One message in a history response, with the same fields as the pushed TeamChatMessageDto.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatMessageResponseDto
    {
        public string channel;
        public string messageId;
        public string postedBy;
        public long postedAtTsMs;
        public string messageType;
        public TeamChatUserProfileDto userProfile;
        public TeamChatPayloadDto payload;
    }
}
