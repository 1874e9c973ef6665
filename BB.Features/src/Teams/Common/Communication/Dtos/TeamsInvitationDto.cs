/*
 * An invitation record plus the isClanRequested flag.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsInvitationDto {
        public bool isClanRequested;
        public TeamUserInvitationInfoDto userInvitationInfo;
    }
}
