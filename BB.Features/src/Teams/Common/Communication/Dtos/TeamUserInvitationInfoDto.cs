/*
 * One invitation: its id, its creation time in milliseconds, the inviting user and the team's
 * summary. The invitor's userId is a long here, while other DTOs hold user ids as strings.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamUserInvitationInfoDto {
        public string invitationId;
        public long createdTsMillis;
        public TeamInvitorUserDto invitorUserInfo;
        public TeamInvitationTeamInfoDto clanInfo;
    }

    public class TeamInvitorUserDto {
        public long userId;
        public TeamUserInfoDto userInfo;
    }
}
