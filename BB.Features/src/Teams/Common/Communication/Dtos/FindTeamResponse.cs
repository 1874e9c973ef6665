/*
 * A page of found teams plus the offset the server returns for the next page.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class FindTeamResponse : TeamsErrorResponse {
        public TeamDto[] clans;
        public int nextOffset;
    }
}
