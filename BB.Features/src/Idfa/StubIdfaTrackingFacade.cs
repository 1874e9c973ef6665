/*
 * Reports the tracking status as Irrelevant in every case. GetCurrentStatus returns it, and the
 * dialog request completes at once with it without showing anything.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Idfa
{
    internal sealed class StubIdfaTrackingFacade : IIdfaTrackingFacade
    {
        public IdfaTrackingStatus GetCurrentStatus()
        {
            return IdfaTrackingStatus.Irrelevant;
        }

        public Task<OperationResult<IdfaTrackingStatus>> ShowRequestTrackingDialogAsync(CancellationToken token)
        {
            return Task.FromResult(new OperationResult<IdfaTrackingStatus>(IdfaTrackingStatus.Irrelevant));
        }
    }
}
