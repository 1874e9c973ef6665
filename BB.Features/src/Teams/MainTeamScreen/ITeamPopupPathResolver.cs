/*
 * Returns asset paths for the team popup, each game cycle map piece (map, mate, player, group,
 * grouped mate, group tooltip, milestone, pointer and config), the create-result view and both
 * shared goal tooltips.
 */
namespace BB.Features.Teams.MainTeamScreen
{
	public interface ITeamPopupPathResolver
	{
		string GetTeamPopupPath();
		string GetTeamGameCycleMapViewPath();
		string GetTeamGameCycleMateIconPath();
		string GetTeamGameCyclePlayerIconPath();
		string GetTeamGameCycleGroupViewPath();
		string GetTeamGameCycleGroupedMateIconViewPath();
		string GetTeamGameCycleGroupTooltipPath();
		string GetTeamGameCycleMilestoneViewPath();
		string GetTeamGameCycleConfigPath();
		string GetTeamGameCycleMilestonePointerViewPath();
		string GetCreateTeamResultViewPath();
		string GetSharedGoalProgressTooltip();
		string GetSharedGoalClaimTooltip();
	}
}
