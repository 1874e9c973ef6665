/*
 * One pending team request: the user, their info, a request type string and an invitation id.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamPendingRequestDto {
        public string userId;
        public TeamUserInfoDto userInfo;
        public string clanRequestType;
        public string invitationId;
    }
}
