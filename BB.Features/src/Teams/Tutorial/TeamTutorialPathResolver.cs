/*
 * Supplies the asset paths of the three rule tooltips used by the team tutorial steps as fixed
 * strings; other path logic comes from TeamsPathResolverBase.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.Tutorial
{
  internal class TeamTutorialPathResolver : TeamsPathResolverBase, ITeamTutorialPathResolver
  {
    public string ResolveTeamTrophiesRuleTooltipPath() => "dynamic/features/teams/team_rules/rules_4_tooltip.object";
    public string ResolveTeamAdminRuleTooltipPath() => "dynamic/features/teams/team_rules/rules_5_tooltip.object";

    public string ResolveSharedGoalRuleTooltipPath() =>
      "dynamic/features/teams/team_rules/tutorial_shared_goal_tooltip.object";
  }
}
