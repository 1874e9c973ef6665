/*
 * Resolves paths for the team sounds, the team-is-full error popup and admin tooltip, and the
 * private team approval popup.
 */
namespace BB.Features.Teams.Common
{
    internal interface ITeamsPathResolver
    {
        string ResolveTeamSoundsPath();

        string ResolveTeamIsFullErrorPopupPath();

        string ResolveJoinToPrivateTeamApprovedPopupPath();

        string ResolveAdminTeamIsFullTooltipPath();
    }
}
