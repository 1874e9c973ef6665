/*
 * Three public entry points lead into one private HandleAsync that switches on the payment status.
 * Handle starts the ticket overload without waiting for it. The ticket overload takes the status,
 * rewards and display cost, plus the view config when the ticket is a CashPaymentTicket. The
 * flow-result overload uses the product cost and passes no view config. Each popup runs on the
 * controller's view context with its stop token. The result is Cancelled if that token is
 * cancelled by the end, otherwise Completed.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Payments.Cash.Commands;
using BB.Features.Payments.Cash.Models;
using BB.Features.Payments.Common.Ui;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using Core;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// Handles the ticket of the older cash payment flow on the controller's view: a completed
    /// purchase hands its purchased rewards to the rewards handler (or shows the success popup when
    /// there are none), a failed one shows the popup its status calls for, a cancelled one shows
    /// nothing.
    /// </summary>
    internal class PaymentFlowResultHandler : IPaymentFlowResultHandler
    {
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IPurchasedRewardsFilter _purchasedRewardsFilter;
        private readonly IPaymentsViewsFacade _paymentsViewsFacade;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IShowInterruptedPaymentPopupCommand _showInterruptedPaymentPopupCommand;
        private readonly IShowSubscriptionBelongsToAnotherUserPopupCommand _showSubscriptionBelongsToAnotherUserPopupCommand;

        public PaymentFlowResultHandler(
            IRewardsHandler rewardsHandler,
            IPurchasedRewardsFilter purchasedRewardsFilter,
            IPaymentsViewsFacade paymentsViewsFacade,
            IShowErrorPopupCommand showErrorPopupCommand,
            IShowInterruptedPaymentPopupCommand showInterruptedPaymentPopupCommand,
            IShowSubscriptionBelongsToAnotherUserPopupCommand showSubscriptionBelongsToAnotherUserPopupCommand)
        {
            _rewardsHandler = rewardsHandler;
            _purchasedRewardsFilter = purchasedRewardsFilter;
            _paymentsViewsFacade = paymentsViewsFacade;
            _showErrorPopupCommand = showErrorPopupCommand;
            _showInterruptedPaymentPopupCommand = showInterruptedPaymentPopupCommand;
            _showSubscriptionBelongsToAnotherUserPopupCommand = showSubscriptionBelongsToAnotherUserPopupCommand;
        }

        /// <summary>
        /// async void: this returns before handling finishes, and the caller can neither await it
        /// nor see its exceptions. Use HandleAsync when the outcome matters.
        /// </summary>
        public async void Handle(ControllerBase controller, PaymentTicket paymentTicket)
        {
            await HandleAsync(controller, paymentTicket);
        }

        public Task<IOperationResult> HandleAsync(ControllerBase controller, PaymentTicket paymentTicket)
        {
            // Any ticket that is not a CashPaymentTicket yields a null view config, which reaches
            // the interrupted popup command as null.
            return HandleAsync(controller, paymentTicket.Status, paymentTicket.Rewards, paymentTicket.DisplayCost,
                (paymentTicket as CashPaymentTicket)?.ViewConfig);
        }

        /// <summary>
        /// The flow's result is handled as its ticket would be; it carries no interrupted-popup text.
        /// </summary>
        public Task<IOperationResult> HandleAsync(ControllerBase controller, PaymentFlowResult paymentFlowResult)
        {
            // The product's cost takes the place of the display cost shown by the success popup.
            return HandleAsync(controller, paymentFlowResult.Status, paymentFlowResult.Rewards, paymentFlowResult.Product.Cost, null);
        }

        private async Task<IOperationResult> HandleAsync(ControllerBase controller, PaymentStatus status,
            BB.Features.Models.Rewards.RewardModel[] purchaseRewards, string displayCost, Models.PaymentDynamicPopupViewConfig viewConfig)
        {
            var viewContext = controller.ViewContext;
            // The controller's stop token is both handed to the popups and checked at the end, so
            // stopping the controller makes the result Cancelled.
            var token = controller.StopToken;
            switch (status)
            {
                case PaymentStatus.Completed:
                    // Null rewards become an empty array before filtering, so the filter always
                    // receives an array. A completed purchase with no purchased rewards falls
                    // through to the success popup.
                    var rewards = _purchasedRewardsFilter.GetOnlyPurchasedRewards(purchaseRewards ?? new BB.Features.Models.Rewards.RewardModel[0]);
                    if (rewards.Any())
                    {
                        // The rewards handler takes the place of the success popup, and the break
                        // skips that popup.
                        await _rewardsHandler.HandleAsync(controller, rewards, RewardsHandlerSettings.PurchaseCompletedHandlerSettings, viewContext);
                        break;
                    }
                    await _paymentsViewsFacade.ShowSuccessPopupAsync(displayCost, viewContext, token);
                    break;
                // A cancelled payment shows nothing, and the result is still Completed unless the
                // stop token was cancelled.
                case PaymentStatus.Canceled:
                    break;
                case PaymentStatus.RestrictedByClient:
                    await _paymentsViewsFacade.ShowRestrictedPopupAsync(viewContext, token);
                    break;
                case PaymentStatus.RestrictedBySku:
                    // Each failing status passes a fixed code to the error popup command: 6701
                    // here, 6619 for a failed transaction start, and 6702 for an unrecoverable
                    // payment.
                    await _showErrorPopupCommand.ExecuteAsync(6701, viewContext, token);
                    break;
                case PaymentStatus.InitiateTransactionFailed:
                    await _showErrorPopupCommand.ExecuteAsync(6619, viewContext, token);
                    break;
                case PaymentStatus.Unrecoverable:
                    await _showErrorPopupCommand.ExecuteAsync(6702, viewContext, token);
                    break;
                case PaymentStatus.Interrupted:
                    // The view config comes from a CashPaymentTicket; on the flow-result path it
                    // is always null.
                    await _showInterruptedPaymentPopupCommand.ExecuteAsync(viewConfig, viewContext, token);
                    break;
                case PaymentStatus.SubscriptionTransactionBelongsToAnotherUser:
                    await _showSubscriptionBelongsToAnotherUserPopupCommand.ExecuteAsync(viewContext, token);
                    break;
                case PaymentStatus.FacebookPurchaseIsPending:
                    await _paymentsViewsFacade.ShowPendingPurchasePopupAsync(viewContext, token);
                    break;
                case PaymentStatus.FacebookPurchaseIsPendingAndWillBeRefunded:
                    await _paymentsViewsFacade.ShowUnableToCompletePendingPurchasePopupAsync(viewContext, token);
                    break;
                default:
                    // Any status without its own case, including values added to PaymentStatus
                    // later, gets error code 6700.
                    await _showErrorPopupCommand.ExecuteAsync(6700, viewContext, token);
                    break;
            }

            // Checked after the popup has been awaited, so a stop that happens during the popup
            // also yields Cancelled.
            return token.IsCancellationRequested ? OperationResult.Cancelled : OperationResult.Completed;
        }
    }
}
