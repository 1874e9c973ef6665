/*
 * The current user's team id and role, both as raw strings.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class MyTeamResponse {
        public string clanId;
        public string role;
    }
}
