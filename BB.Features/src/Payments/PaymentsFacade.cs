/*
 * Runs a purchase in two stages: buying the product yields a payment ticket, and handling that
 * ticket yields the final result. Between the stages an optional callback receives the ticket.
 * Cancellation is checked after the buy and after the callback, so a cancelled flow stops before
 * the ticket is handled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Commands;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments
{
    internal class PaymentsFacade : IPaymentsFacade
    {
        private readonly IBuyProductCommand _buyProductCommand;
        private readonly IHandlePaymentTicketCommand _handlePaymentTicketCommand;

        public PaymentsFacade(
            IBuyProductCommand buyProductCommand,
            IHandlePaymentTicketCommand handlePaymentTicketCommand)
        {
            _buyProductCommand = buyProductCommand;
            _handlePaymentTicketCommand = handlePaymentTicketCommand;
        }

        public Task<IOperationResult> PurchaseAsync(ControllerBase controller, PaymentProduct paymentProduct, IViewContext viewContext, CancellationToken token)
        {
            // Supplies a callback that does nothing, so this overload goes straight from buying to
            // handling.
            return PurchaseAsync(controller, paymentProduct, (_, __) => Task.CompletedTask, viewContext, token);
        }

        public async Task<IOperationResult> PurchaseAsync(ControllerBase controller, PaymentProduct paymentProduct, System.Func<PaymentTicket, CancellationToken, Task> beforeHandleAction, IViewContext viewContext, CancellationToken token)
        {
            var buyProductResult = await _buyProductCommand.ExecuteAsync(paymentProduct, token);
            // A cancelled buy, or a token cancelled by this point, returns Cancelled, and the
            // ticket is never handled.
            if (buyProductResult.IsCancelled || token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            var paymentTicket = buyProductResult.Result;
            await beforeHandleAction(paymentTicket, token);

            if (token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            // The handler's result is returned unchanged, so its own outcome reaches the caller as
            // is.
            var ticketResult = await _handlePaymentTicketCommand.ExecuteAsync(controller, paymentTicket, viewContext, token);
            return ticketResult;
        }
    }
}
