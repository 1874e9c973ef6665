/*
 * Buys a product by creating a flow command for its payment type through the payments factory and
 * running it with the caller's token. A bought event is dispatched only when the result is
 * completed. The result is returned to the caller as is, whatever its state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Payments.Common.Events;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Commands
{
    internal class BuyProductCommand : IBuyProductCommand
    {
        private readonly IPaymentsFactory<IBuyProductFlowCommand> _buyProductFlowCommandFactory;
        private readonly IPaymentsEventDispatcher _paymentsEventDispatcher;

        public BuyProductCommand(
            IPaymentsFactory<IBuyProductFlowCommand> buyProductFlowCommandFactory,
            IPaymentsEventDispatcher paymentsEventDispatcher)
        {
            _buyProductFlowCommandFactory = buyProductFlowCommandFactory;
            _paymentsEventDispatcher = paymentsEventDispatcher;
        }
        
        public async Task<Core.IOperationResult<PaymentTicket>> ExecuteAsync(
            PaymentProduct paymentProduct,
            CancellationToken token)
        {
            IBuyProductFlowCommand buyProductFlowCommand = _buyProductFlowCommandFactory.Create(paymentProduct.PaymentType);
            Core.IOperationResult<PaymentTicket> result = await buyProductFlowCommand.ExecuteAsync(paymentProduct, token);
            // result.Result is read only for completed results. Any other state skips the event.
            if (result.IsCompleted)
            {
                _paymentsEventDispatcher.DispatchBought(result.Result);
            }

            return result;
        }
    }
}
