/*
 * A ticket-handling command bound to one payment type through its supported key, so the generic
 * factory can select it. It returns an operation result for the handled ticket.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Flows.Basis
{
    internal interface IHandlePaymentTicketFlowCommand : ISupportable<PaymentType>
    {
        Task<IOperationResult> ExecuteAsync(ControllerBase controller, PaymentTicket paymentTicket, IViewContext viewContext, CancellationToken token);
    }
}
