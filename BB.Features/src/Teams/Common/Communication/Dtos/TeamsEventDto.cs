/*
 * Teams event payload: unique id, team name, the user's team status and avatar.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsEventDto {
        public string uniqueId;
        public string clanName;
        public string userClanStatus;
        public string avatarId;
    }
}
