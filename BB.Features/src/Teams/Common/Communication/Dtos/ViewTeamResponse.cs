/*
 * Response for viewing a team, with the caller's own team and the viewed team. ViewedTeamDto has
 * the same fields as TeamDto, except that myRole takes the place of role and a members array is
 * added. Code that maps one type into the other has to handle those two fields separately.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class ViewedTeamDto {
        public string clanId;
        public string name;
        public string description;
        public string avatarId;
        public string countryCode;
        public string type;
        public TeamJoinRestrictions joinRestrictions;
        public int memberCapacity;
        public int memberCount;
        public long createdTsMillis; 
        public string myRole; // <- difference
        public TeamMemberResponse[] members; // <- difference
    }

    public class ViewTeamResponse : TeamsErrorResponse {
        public MyTeamResponse myClan;
        public ViewedTeamDto viewedClan;
    }
}
