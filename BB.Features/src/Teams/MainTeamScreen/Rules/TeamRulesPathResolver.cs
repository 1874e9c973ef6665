/*
 * Supplies the fixed asset path of the team rules scene, which TeamRulesViewFactory loads as the
 * popup.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.MainTeamScreen.Rules
{
    internal class TeamRulesPathResolver : TeamsPathResolverBase, ITeamRulesPathResolver
    {
        public string ResolveTeamRulesViewPath()
        {
            return "dynamic/features/teams/team_rules/scene.object";
        }
    }
}
