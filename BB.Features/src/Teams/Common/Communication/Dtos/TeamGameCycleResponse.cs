/*
 * Bundles a viewed team, its current game cycle and its gift settings into one response.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamGameCycleResponse : TeamsErrorResponse {
        public ViewedTeamDto viewClanInfo;
        public TeamGameCycleInfoDto gameCycleInfo;
        public TeamGiftsDto clanGifts;
    }
}
