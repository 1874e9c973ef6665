/*
 * Declares handling a payment ticket on a controller in a view context. The void Execute gives the
 * caller no result to wait for, while ExecuteAsync can be awaited for an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Commands
{
    public interface IHandlePaymentTicketCommand
    {
        void Execute(ControllerBase controller, PaymentTicket paymentTicket, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> ExecuteAsync(ControllerBase controller, PaymentTicket paymentTicket, IViewContext viewContext, CancellationToken token);
    }
}
