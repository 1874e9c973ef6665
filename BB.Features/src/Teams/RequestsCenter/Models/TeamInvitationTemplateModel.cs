/*
 * Pairs one invitation with the team info built for the current player, and copies the inviter
 * name and timestamp to flat fields for a list row to show.
 */
using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.RequestsCenter.Models
{
    public class TeamInvitationTemplateModel
    {
        public readonly TeamInfoModel Team;
        public readonly TeamInvitationModel Invitation;
        public readonly string DestinationName;
        public readonly long CreatedTsMillis;

        public TeamInvitationTemplateModel(TeamInvitationModel invitation, TeamInfoModel team)
        {
            Invitation = invitation;
            Team = team;
            // Reads through the Invitation field, so a null invitation throws here at
            // construction.
            DestinationName = Invitation.InvitorUserName;
            CreatedTsMillis = Invitation.CreatedTsMillis;
        }
    }
}
