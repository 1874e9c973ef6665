/*
 * Declares asynchronous, cancellable creation of two round result popups, the refund popup and the
 * last round results popup. Each is built from its own parameters type and a view context, and
 * each comes wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CityDisconnect.Popups.View;
using Core;

namespace BB.Features.CityDisconnect.Popups
{
    public interface IRoundResultPopupFactory
    {
        Task<OperationResult<IRoundRefundPopup>> CreateRefundPopupAsync(
            RoundRefundParameters parameters,
            IViewContext viewContext,
            CancellationToken cancellationToken);

        Task<OperationResult<ILastRoundResultsPopup>> CreateLastRoundResultsPopupAsync(
            LastRoundResultsParameters parameters, 
            IViewContext viewContext, 
            CancellationToken cancellationToken);
    }
}
