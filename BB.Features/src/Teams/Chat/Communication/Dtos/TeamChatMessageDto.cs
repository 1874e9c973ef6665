/*
 * One pushed chat message: author, channel, id, millisecond post time, type, author profile and
 * payload.
 */
namespace BB.Features.Teams.Chat.Communication.Dtos
{
    public class TeamChatMessageDto
    {
        public string postedBy;
        public string channel;
        public string messageId;
        public long postedAtTsMs;
        public string messageType;
        public TeamChatUserProfileDto userProfile;
        public TeamChatPayloadDto payload;
    }
}
