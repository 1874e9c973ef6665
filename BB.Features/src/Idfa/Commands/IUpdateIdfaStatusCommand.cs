/*
 * Handles an IdfaTrackingStatus asynchronously, and a token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Idfa.Commands
{
    public interface IUpdateIdfaStatusCommand
    {
        Task ExecuteAsync(IdfaTrackingStatus status, CancellationToken token);
    }
}
