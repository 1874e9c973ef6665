/*
 * Team cost and its original value; cost is nullable and may be absent.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamCostResponse : TeamsErrorResponse {
        public int originalCost;
        public int? cost;
    }
}
