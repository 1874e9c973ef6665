/*
 * Array of team DTOs returned by a team lookup.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class GetTeamResponse {
        public TeamDto[] clans;
    }
}
