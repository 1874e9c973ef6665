/*
 * Opens the main team popup. Both flags default to false, so a plain call opens it without the
 * invite-friends popup or the team-created popup.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.MainTeamScreen
{
	public interface IOpenTeamPopupCommand
	{
		Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, bool withInviteFriendsPopup = false, bool showTeamCreatedPopup = false);
	}
}
