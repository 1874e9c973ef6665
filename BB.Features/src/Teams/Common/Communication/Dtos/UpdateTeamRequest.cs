/*
 * Body for editing a team, with the same fields and defaults as CreateTeamRequest: country code
 * "US" and an empty join-restrictions object.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class UpdateTeamRequest {
        public string name;
        public string description;
        public string avatarId;
        public string countryCode;
        public string type;
        public TeamJoinRestrictions joinRestrictions;

        public UpdateTeamRequest() {
            countryCode = "US";
            joinRestrictions = new TeamJoinRestrictions();
        }
    }
}
