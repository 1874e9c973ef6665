/*
 * Handles a payment ticket after a purchase attempt. Cash tickets go entirely to the older flow
 * result handler unless UseNewCashPaymentFlow is on. Other tickets get their completion UI first
 * when completed: rewards if there are any, otherwise a success popup. Each payment issue is then
 * reported, and a flow command chosen by payment type finishes the handling. Execute is a
 * fire-and-forget wrapper over ExecuteAsync.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Common.ErrorHandling;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Common.Ui;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Models;
using BB.Features.Rewards;

namespace BB.Features.Payments.Commands
{
    internal class HandlePaymentTicketCommand : IHandlePaymentTicketCommand
    {
        private readonly IPaymentFlowResultHandler _paymentFlowResultHandler;
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IPaymentsViewsFacade _paymentsViewsFacade;
        private readonly IPaymentsErrorHandler _paymentsErrorHandler;
        private readonly IPaymentsFactory<IHandlePaymentTicketFlowCommand> _handlePaymentTicketFlowCommandFactory;

        public HandlePaymentTicketCommand(
            IPaymentFlowResultHandler paymentFlowResultHandler,
            IPaymentsSettings paymentsSettings,
            IRewardsHandler rewardsHandler,
            IPaymentsViewsFacade paymentsViewsFacade,
            IPaymentsErrorHandler paymentsErrorHandler,
            IPaymentsFactory<IHandlePaymentTicketFlowCommand> handlePaymentTicketFlowCommandFactory)
        {
            _paymentFlowResultHandler = paymentFlowResultHandler;
            _paymentsSettings = paymentsSettings;
            _rewardsHandler = rewardsHandler;
            _paymentsViewsFacade = paymentsViewsFacade;
            _paymentsErrorHandler = paymentsErrorHandler;
            _handlePaymentTicketFlowCommandFactory = handlePaymentTicketFlowCommandFactory;
        }
        
        /// <summary>
        /// As async void, this discards the result. An exception from ExecuteAsync surfaces on the
        /// synchronization context, not to the caller.
        /// </summary>
        public async void Execute(
            ControllerBase controller,
            PaymentTicket paymentTicket,
            IViewContext viewContext,
            CancellationToken token)
        {
            await ExecuteAsync(controller, paymentTicket, viewContext, token);
        }

        public async Task<Core.IOperationResult> ExecuteAsync(
            ControllerBase controller,
            PaymentTicket paymentTicket,
            IViewContext viewContext,
            CancellationToken token)
        {
            // This early return means cash tickets on the older path get no rewards, popups or
            // issue reports from this class.
            if (paymentTicket.PaymentType == PaymentType.Cash && !_paymentsSettings.UseNewCashPaymentFlow)
            {
                return await _paymentFlowResultHandler.HandleAsync(controller, paymentTicket);
            }

            // Completion UI comes before issue reporting. A cancel observed right after it returns
            // Cancelled, and the issues and the flow command are skipped. For non-completed
            // tickets the token is not checked here; it is only handed on to the flow command.
            if (paymentTicket.Status == PaymentStatus.Completed)
            {
                await HandleCompletedAsync(controller, paymentTicket, viewContext, token);
                if (token.IsCancellationRequested)
                {
                    return Core.OperationResult.Cancelled;
                }
            }

            // Each issue becomes a separate error report, completed ticket or not.
            if (paymentTicket.Issues.Any())
            {
                foreach (PaymentIssue issue in paymentTicket.Issues)
                {
                    _paymentsErrorHandler.ReportPaymentIssue(issue);
                }
            }

            IHandlePaymentTicketFlowCommand handlePaymentTicketFlowCommand = _handlePaymentTicketFlowCommandFactory
                .Create(paymentTicket.PaymentType);
            return await handlePaymentTicketFlowCommand.ExecuteAsync(controller, paymentTicket, viewContext, token);
        }

        /// <summary>
        /// Rewards take precedence. When there are rewards, the rewards handler runs with
        /// purchase-completed settings and no success popup is shown. That call is not given the
        /// token; only the success popup is.
        /// </summary>
        private Task HandleCompletedAsync(
            ControllerBase controller,
            PaymentTicket paymentTicket,
            IViewContext viewContext,
            CancellationToken token)
        {
            var rewards = paymentTicket.Rewards;
            if (rewards.Any())
            {
                return _rewardsHandler.HandleAsync(
                    controller,
                    rewards,
                    RewardsHandlerSettings.PurchaseCompletedHandlerSettings,
                    viewContext);
            }

            return _paymentsViewsFacade.ShowSuccessPopupAsync(paymentTicket.DisplayCost, viewContext, token);
        }
    }
}
