/*
 * List of team invitations, and the compact team summary that each invitation embeds. The summary
 * holds the avatar, id, name, type, member count against capacity, and join restrictions.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamInvitationsResponse : TeamsErrorResponse {
        public TeamsInvitationDto[] invitations;
    }
    
    public class TeamInvitationTeamInfoDto {
        public string avatarId;
        public string clanId;
        public string clanName;
        public string clanType;
        public int membersCount;
        public int clanCapacity;
        public TeamJoinRestrictions joinRestrictions;
    }
}
