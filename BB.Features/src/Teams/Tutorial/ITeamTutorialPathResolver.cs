/*
 * Asset paths for the three team rule tooltips in the tutorial.
 */
namespace BB.Features.Teams.Tutorial
{
    public interface ITeamTutorialPathResolver
    {
        string ResolveTeamTrophiesRuleTooltipPath();
        string ResolveTeamAdminRuleTooltipPath();
        string ResolveSharedGoalRuleTooltipPath();
    }
}
