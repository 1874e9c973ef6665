/*
 * Lighter member record that has no relations or invitation type.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamMemberResponse {
        public string userId;
        public string userRole;
        public TeamMemberInfoResponse userInfo;
        public long joinedClanTsMillis;
    }
}
