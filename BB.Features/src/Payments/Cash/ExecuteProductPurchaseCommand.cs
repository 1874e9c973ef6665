/*
 * Runs a purchase through the cash payment flow and turns the flow's result into a cash payment
 * ticket. The ticket is built around a product copied from the model. Cancellation is checked only
 * after the flow finishes, and a cancelled token gives a result without a ticket.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// Buys a product through the older cash payment flow and returns its ticket; the ticket is
    /// handled later, by the payment ticket command.
    /// </summary>
    public class ExecuteProductPurchaseCommand : IExecuteProductPurchaseCommand
    {
        private readonly ICashPaymentFlow _cashPaymentFlow;

        public ExecuteProductPurchaseCommand(ICashPaymentFlow cashPaymentFlow)
        {
            _cashPaymentFlow = cashPaymentFlow;
        }

        public async Task<IOperationResult<PaymentTicket>> ExecuteAsync(ControllerBase controller, ProductModel model, IViewContext viewContext = null, CancellationToken token = default(CancellationToken))
        {
            // The product is built before buying but is used only by the ticket; BuyAsync receives
            // the model itself.
            var product = new CashPaymentProduct(model.Id, model.Sku, model.Cost, model.Currency, model.Url,
                model.PurchaseType, model.PurchaseContext, PaymentProductContext.CreateFrom(model.Extra));
            // The token is not passed to BuyAsync, so the flow runs to its end even if
            // cancellation is requested meanwhile.
            var flowResult = await _cashPaymentFlow.BuyAsync(model);
            if (token.IsCancellationRequested)
            {
                // On cancellation the flow's outcome is dropped, even if the payment went through,
                // and no ticket is returned.
                return new OperationResult<PaymentTicket>();
            }

            var paymentFlowResult = flowResult.PaymentFlowResult;
            // Besides the status, first payment and rewards, the ticket keeps the view config and
            // the transaction start exception. The ticket handler later reads the view config for
            // the interrupted popup.
            PaymentTicket ticket = CashPaymentTicket.Create(flowResult.ViewConfig, paymentFlowResult.InitiateTransactionException,
                product, paymentFlowResult.Status, paymentFlowResult.FirstPayment, paymentFlowResult.Rewards);
            return new OperationResult<PaymentTicket>(ticket);
        }
    }
}
