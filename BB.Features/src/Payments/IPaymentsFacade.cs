/*
 * Declares the purchase entry point for a payment product on a controller within a view context.
 * The second overload adds an async callback that receives the payment ticket and the token. Both
 * overloads return an operation result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments
{
    public interface IPaymentsFacade
    {
        Task<IOperationResult> PurchaseAsync(ControllerBase controller, PaymentProduct paymentProduct, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> PurchaseAsync(ControllerBase controller, PaymentProduct paymentProduct, Func<PaymentTicket, CancellationToken, Task> beforeHandleAction, IViewContext viewContext, CancellationToken token);
    }
}
