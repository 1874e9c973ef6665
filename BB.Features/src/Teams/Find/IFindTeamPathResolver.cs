/*
 * Supplies asset paths for the find-team popup, its list templates, its two tooltips and the
 * switch popup.
 */
namespace BB.Features.Teams.Find
{
	internal interface IFindTeamPathResolver
	{
		string ResolvePopupPath();
		string ResolveTemplatePath();
		string ResolveJoinLevelTooltipPath();
		string ResolveTeamIsFullTooltipPath();
		string ResolveSwitchTeamPopupPath();
		string ResolveLoadMoreTemplate();
	}
}
