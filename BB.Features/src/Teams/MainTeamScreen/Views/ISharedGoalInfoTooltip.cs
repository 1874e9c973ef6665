using BB.UI.Controls;

namespace BB.Features.Teams.MainTeamScreen.Views
{
	/// <summary>
	/// Tooltip about the team's shared goal progress or claim.
	/// </summary>
	public interface ISharedGoalInfoTooltip : ITooltip
	{
	}
}
