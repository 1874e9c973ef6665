/*
 * Creates the team popup for a logo id, plus the progress and claim shared goal tooltips, which
 * share one interface.
 */
using BB.Features.Teams.MainTeamScreen.Views;

namespace BB.Features.Teams.MainTeamScreen
{
	public interface ITeamPopupViewFactory
	{
		ITeamPopup CreateTeamPopup(string logoId);
		ISharedGoalInfoTooltip CreateSharedGoalProgressTooltip();
		ISharedGoalInfoTooltip CreateSharedGoalClaimTooltip();
	}
}
