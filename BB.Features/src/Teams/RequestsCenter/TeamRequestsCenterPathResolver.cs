/*
 * Supplies fixed asset paths for the request-center popup and its request and invitation row
 * templates; each method returns the same constant on every call.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.RequestsCenter
{
    internal class TeamRequestsCenterPathResolver : TeamsPathResolverBase, ITeamRequestsCenterPathResolver
    {
        public string ResolveTeamRequestsCenterPopupPath()
        {
            return "dynamic/features/teams/team/invitations_popup.object";
        }

        public string ResolveTeamRequestTemplatePath()
        {
            return "dynamic/features/teams/team/requests_template.object";
        }

        public string ResolveTeamInvitationTemplatePath()
        {
            return "dynamic/features/teams/team/invitations_template.object";
        }
    }
}
