/*
 * The caller's own team membership plus an array of requested team ids.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class GetTeamIdResponse {
        public MyTeamResponse myClan;
        public string[] requestedClanIds;
    }
}
