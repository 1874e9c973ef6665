using BB.Assets;

namespace BB.Features.Teams.Common.Views
{
	/// <summary>
	/// Popup telling that the team the player tried to join is full.
	/// </summary>
	public interface ITeamIsFullPopup : IContentViewWithResult<Monosyne.Unit>
	{
	}
}
