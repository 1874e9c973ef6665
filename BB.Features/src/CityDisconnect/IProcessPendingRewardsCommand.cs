/*
 * Declares an asynchronous, cancellable command that processes a pending round result model within
 * a controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.EndRound.Model;

namespace BB.Features.CityDisconnect
{
    public interface IProcessPendingRewardsCommand
    {
        Task ExecuteAsync(PendingResultModel pendingResult, ControllerBase controller, CancellationToken token);
    }
}
