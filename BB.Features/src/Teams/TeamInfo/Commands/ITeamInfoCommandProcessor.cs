/*
 * Carries out team-info actions: joining, switching teams and cancelling a join request. Each is
 * asynchronous, cancellable and wrapped in an operation result; switching also takes the team's
 * privacy flag and a controller.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamInfo.Commands
{
    public interface ITeamInfoCommandProcessor
    {
        Task<IOperationResult<JoinTeamResult>> JoinTeamAsync(IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(bool isPrivate, ControllerBase controller, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> CancelRequestAsync(IViewContext viewContext, CancellationToken token);
    }
}
