/*
 * Declares showing the same five payments popups with the same content arguments as the views
 * factory. Each method returns only a Task, so callers get neither the view nor an operation
 * result back.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Payments.Common.Ui
{
    internal interface IPaymentsViewsFacade
    {
        Task ShowSuccessPopupAsync(string cost, IViewContext viewContext, CancellationToken token);
        Task ShowInterruptedPopupAsync(string header, string body, IViewContext viewContext, CancellationToken token);
        Task ShowRestrictedPopupAsync(IViewContext viewContext, CancellationToken token);
        Task ShowPendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token);
        Task ShowUnableToCompletePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token);
    }
}
