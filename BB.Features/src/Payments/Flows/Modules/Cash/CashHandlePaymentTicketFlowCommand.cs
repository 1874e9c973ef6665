/*
 * Shows the user-facing outcome of a cash payment ticket. ExecuteAsync acts only on failed
 * tickets, and HandleFailedAsync picks a popup by the runtime type of the ticket's error reason.
 * Depending on that type it uses a fixed popup code, a settings-driven interrupted popup for SDK
 * failures, or the generic error popup. Cancellation is checked only after the popup call returns,
 * and it turns the result into Cancelled.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Payments.Models;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Common.Ui;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.Cash.Core.Settings;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Utils;
using Core;

namespace BB.Features.Payments.Flows.Modules.Cash
{
    internal class CashHandlePaymentTicketFlowCommand : IHandlePaymentTicketFlowCommand
    {
        private readonly IPaymentsViewsFacade _paymentsViewsFacade;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly ICashPaymentsSettings _cashPaymentsSettings;

        public CashHandlePaymentTicketFlowCommand(IPaymentsViewsFacade paymentsViewsFacade,
            IShowErrorPopupCommand showErrorPopupCommand, ICashPaymentsSettings cashPaymentsSettings)
        {
            _paymentsViewsFacade = paymentsViewsFacade;
            _showErrorPopupCommand = showErrorPopupCommand;
            _cashPaymentsSettings = cashPaymentsSettings;
        }

        public PaymentType SupportedKey => PaymentType.Cash;
        
        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, PaymentTicket paymentTicket,
            IViewContext viewContext, CancellationToken token)
        {
            var ticket = (CashPaymentTicket) paymentTicket;
            // Completed and canceled tickets need no UI here and return Completed.
            switch (ticket.Status)
            {
                case PaymentStatus.Failed:
                    await HandleFailedAsync(ticket, viewContext, token);
                    if (token.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }
                    break;
            }
            return OperationResult.Completed;
        }
        
        private async Task HandleFailedAsync(CashPaymentTicket ticket, IViewContext viewContext, CancellationToken token)
        {
            // A reason that matches no case, including a null reason, shows nothing.
            switch (ticket.ErrorReason)
            {
                case RestrictedByClientErrorReason _:
                    await _paymentsViewsFacade.ShowRestrictedPopupAsync(viewContext, token);
                    break;
                case RestrictedBySkuErrorReason _:
                    await _showErrorPopupCommand.ExecuteAsync(6701, viewContext, token);
                    break;
                case ServerErrorReason _:
                    await _showErrorPopupCommand.ExecuteAsync(6619, viewContext, token);
                    break;
                case SubscriptionBelongsToAnotherUserErrorReason _:
                    // This case passes replacement text and hides the support button through the
                    // popup callback.
                    await _showErrorPopupCommand.ExecuteAsync(10021, viewContext, token, "",
                        popup =>
                        {
                            popup.Text = ErrorMessages.PaymentFlowAppleSubscriptionTransactionBelongsToAnotherUserError;
                            popup.SupportButtonHidden = true;
                        });
                    break;
                case UnrecoverableErrorReason _:
                    await _showErrorPopupCommand.ExecuteAsync(6702, viewContext, token);
                    break;
                case SdkFailErrorReason sdkFailReason:
                    // Takes the first configured popup whose ErrorCode equals the SDK error code
                    // as text and whose ErrorDescription occurs in RootCause. For code 5 with root
                    // cause "network lost: timeout", a config with ErrorCode "5" and
                    // ErrorDescription "timeout" matches. RootCause must be non-null here.
                    var popupConfig =
                        _cashPaymentsSettings.InterruptedPopupConfigs.FirstOrDefault(c => c.ErrorCode == sdkFailReason.ErrorCode.ToString() && sdkFailReason.RootCause.Contains(c.ErrorDescription));
                    // With no match, or with a matched config that has no popup content, it falls
                    // back to the generic error popup.
                    if (popupConfig != null && popupConfig.HasPopupConfig)
                    {
                        await _paymentsViewsFacade.ShowInterruptedPopupAsync(popupConfig.PopupHeader, popupConfig.PopupBody,
                            viewContext, token);
                    }
                    else
                    {
                        await HandleUnknownErrorAsync(viewContext, token);
                    }
                    break;
                case PendingPurchaseAutoRefundableErrorReason _:
                    await _paymentsViewsFacade.ShowUnableToCompletePendingPurchasePopupAsync(viewContext, token);
                    break;
                case PendingPurchaseErrorReason _:
                    await _paymentsViewsFacade.ShowPendingPurchasePopupAsync(viewContext, token);
                    break;
                case GeneralErrorReason _:
                    await HandleUnknownErrorAsync(viewContext, token);
                    break;
            }
        }

        /// <summary>
        /// Generic error popup, shared by GeneralErrorReason and the SDK-failure fallback.
        /// </summary>
        private Task HandleUnknownErrorAsync(IViewContext viewContext, CancellationToken token)
        {
            return _showErrorPopupCommand.ExecuteAsync(6700, viewContext, token);
        }
    }
}
