/*
 * Pending requests for the team identified by clanId.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamPendingRequestsResponse : TeamsErrorResponse {
        public string clanId;
        public TeamPendingRequestDto[] pendingRequests;
    } 
}
