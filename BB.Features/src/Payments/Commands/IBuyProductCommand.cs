/*
 * Declares a cancellable command that buys a payment product and returns an operation result
 * holding a ticket.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Commands
{
    public interface IBuyProductCommand
    {
        Task<IOperationResult<PaymentTicket>> ExecuteAsync(PaymentProduct paymentProduct, CancellationToken token);
    }
}
