/*
 * Supplies fixed content paths for the header view, its context-menu tooltip and the team-is-full
 * tooltip; TeamHeaderViewFactory passes these paths to the UI factory.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.MainTeamHeader
{
    internal class TeamHeaderPathResolver : TeamsPathResolverBase, ITeamHeaderPathResolver
    {
        public string GetTeamHeaderPath()
        {
            return "dynamic/features/teams/home_screen/header.object";
        }

        public string GetHeaderContextMenuPath()
        {
            return "dynamic/features/teams/home_screen/chat_menu_tooltip.object";
        }
        
        public string GetTeamIsFullPath()
        {
            return "dynamic/features/teams/team/admin_full_team_bottom_tooltip.object";
        }
    }
}
