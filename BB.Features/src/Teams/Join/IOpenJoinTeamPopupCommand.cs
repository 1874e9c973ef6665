/*
 * Opens the join popup from a controller and returns a TeamNavigationModel result. It takes no
 * cancellation token.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.Join
{
	public interface IOpenJoinTeamPopupCommand
	{
		Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller);
	}
}
