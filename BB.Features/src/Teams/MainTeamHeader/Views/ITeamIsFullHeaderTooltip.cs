using BB.UI.Controls;

namespace BB.Features.Teams.MainTeamHeader.Views
{
	/// <summary>
	/// The team header's tooltip telling that the team is full.
	/// </summary>
	public interface ITeamIsFullHeaderTooltip : ITooltip
	{
	}
}
