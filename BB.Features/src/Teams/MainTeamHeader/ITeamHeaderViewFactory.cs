/*
 * Builds the team header for a TeamModel, plus its context-menu and team-is-full tooltips. Each
 * Get method returns a view.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamHeader.Views;

namespace BB.Features.Teams.MainTeamHeader
{
	public interface ITeamHeaderViewFactory
	{
		ITeamHeaderView GetTeamHeaderView(TeamModel teamModel);
		ITeamHeaderContextMenuTooltip GetHeaderContextMenuTooltip();
		ITeamIsFullHeaderTooltip GetTeamIsFullTooltip();
	}
}
