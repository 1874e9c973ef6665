/*
 * The members of one team, identified by clanId.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class GetTeamMembersResponse {
        public string clanId;
        public TeamMemberResponse[] members;
    }
}
