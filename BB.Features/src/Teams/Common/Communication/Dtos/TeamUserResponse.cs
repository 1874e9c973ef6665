/*
 * Member info for a user plus the targeted user's profile.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamUserResponse : TeamsErrorResponse {
        public TeamMemberInfoDto clanMemberInfo;
        public TeamTargetUserProfileDto targetUserProfile;
    }
}
