using BB.UI.Controls;

namespace BB.Features.Teams.Common.Views
{
	/// <summary>
	/// Tooltip telling that the team is full.
	/// </summary>
	internal interface ITeamIsFullTooltip : ITooltip
	{
	}
}
