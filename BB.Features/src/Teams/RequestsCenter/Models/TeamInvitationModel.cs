/*
 * Holds one invitation as the service returns it: its id, the inviting user's name, a creation
 * timestamp, the invited team and a flag for whether a request to that team is pending. The
 * controller can change that flag after the invitation is created.
 */
using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.RequestsCenter.Models
{
    public class TeamInvitationModel
    {
        public readonly string InvitationId;
        public readonly string InvitorUserName;
        public readonly long CreatedTsMillis;
        public readonly TeamModel TeamModel;
        /// <summary>
        /// Settable so ChangeRequestsToTeam can mark or clear every invitation for one team after a
        /// join or cancel, without rebuilding the list.
        /// </summary>
        public bool IsTeamRequested { get; set; }

        public TeamInvitationModel(string invitationId, string invitorUserName, long createdTsMillis, bool isTeamRequested, TeamModel teamModel)
        {
            InvitationId = invitationId;
            InvitorUserName = invitorUserName;
            CreatedTsMillis = createdTsMillis;
            IsTeamRequested = isTeamRequested;
            TeamModel = teamModel;
        }
    }
}
