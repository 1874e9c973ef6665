/*
 * Opens the team management popup from a controller; the call is cancellable and returns a
 * navigation result inside an operation result.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamManagement
{
    public interface IOpenTeamManagementPopupCommand
    {
        Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token);
    }
}
