/*
 * Returns the fixed asset path from which the join-team popup is built, on top of the shared teams
 * path-resolver base.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.Join
{
    internal class JoinTeamPathResolver
        : TeamsPathResolverBase, IJoinTeamPathResolver
    {
        public string GetJoinTeamPopupPath()
        {
            return "dynamic/features/teams/team/join_popup.object";
        }
    }
}
