/*
 * Declares asynchronous creation of the five payments popups in a view context. Each result is
 * wrapped in an operation result, so a caller receives a result object rather than a bare view.
 * The success popup takes a cost string and the interrupted popup takes a header and body; the
 * other three take no content.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Common.Ui.Views;
using Core;

namespace BB.Features.Payments.Common.Ui.Factories
{
    internal interface IPaymentsViewsFactory
    {
        Task<IOperationResult<IPaymentsSuccessPopup>> CreateSuccessPopupAsync(string cost, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<IPaymentsInterruptedPopup>> CreateInterruptedPopupAsync(string header, string body, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<IPaymentsRestrictedPopup>> CreateRestrictedPopupAsync(IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<IPendingPurchasePopup>> CreatePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<IUnableToCompletePendingPurchasePopup>> CreateUnableToCompletePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token);
    }
}
