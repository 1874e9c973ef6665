/*
 * Opens the find-team popup and yields a TeamNavigationModel inside an IOperationResult for the
 * caller to act on. It can be cancelled by token.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.Find
{
	public interface IOpenFindTeamPopupCommand
	{
		Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token);
	}
}
