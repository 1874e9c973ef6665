/*
 * Collectable milestones, plus the optional error code from TeamsErrorResponse.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class GetTeamMilestonesToCollectResponse : TeamsErrorResponse {
        public TeamMilestoneDto[] milestones;
    }
}
