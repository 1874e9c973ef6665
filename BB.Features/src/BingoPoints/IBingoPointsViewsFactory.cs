/*
 * Creates the bingo points popup asynchronously and wraps the view in an OperationResult the
 * caller checks; the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.BingoPoints.View;
using Core;

namespace BB.Features.BingoPoints
{
    public interface IBingoPointsViewsFactory
    {
        Task<OperationResult<IBingoPointsView>> CreateBingoPointsPopupAsync(CancellationToken token);
    }
}
