/*
 * Creates the round view and the round summary view asynchronously. Each comes inside an
 * OperationResult and takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.Infrastructure {
    public interface IFtueRoundViewsFactory {
        Task<OperationResult<IFtueRoundView>> CreateRoundViewAsync(CancellationToken token);
        Task<OperationResult<IFtueRoundSummaryView>> CreateRoundSummaryViewAsync(CancellationToken token);
    }
}
