/*
 * Popup with a Unit result that shows the name of the member to remove.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Teams.CommonModules.MemberTooltip.Views
{
	public interface ITeamRemoveMemberPopup : IContentViewWithResult<Unit>
	{
		void SetUserName(string userName);
	}
}
