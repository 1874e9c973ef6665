/*
 * Reacts to a finished in-game-currency ticket. Completed tickets need nothing. Failed ones are
 * routed by error reason to an out-of-currency feature popup, the credits store, or the shared
 * payments error handler. A popup comes from the first feature fetched for a fixed triggering
 * param and is processed immediately through the feature processor.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Modules.ProductPurchases;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Payments.Common.ErrorHandling;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.Payments.Models;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using Core;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency
{
    internal class InGameCurrencyHandlePaymentTicketFlowCommand : IHandlePaymentTicketFlowCommand, ISupportable<PaymentType>
    {
        private readonly IPaymentsErrorHandler _paymentsErrorHandler;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeatureProcessor _featureProcessor;
        private readonly IOpenStoreCommand _openStoreCommand;

        public InGameCurrencyHandlePaymentTicketFlowCommand(IPaymentsErrorHandler paymentsErrorHandler, IFeaturesFetcher featuresFetcher, IFeatureProcessor featureProcessor,
            IOpenStoreCommand openStoreCommand)
        {
            _paymentsErrorHandler = paymentsErrorHandler;
            _featuresFetcher = featuresFetcher;
            _featureProcessor = featureProcessor;
            _openStoreCommand = openStoreCommand;
        }

        public PaymentType SupportedKey => PaymentType.InGameCurrency;

        public async Task<IOperationResult> ExecuteAsync(BB.Controllers.ControllerBase controller, PaymentTicket paymentTicket, BB.Controllers.IViewContext viewContext, CancellationToken token)
        {
            // The cast throws if the ticket is of any other type.
            var ticket = (InGameCurrencyPaymentTicket) paymentTicket;
            // Only Failed is handled; every other status falls through to Completed.
            switch (ticket.Status)
            {
                case PaymentStatus.Failed:
                    await HandleFailedAsync(controller, ticket, viewContext, token);
                    // Checked after handling returns, so a cancelled token turns the result into
                    // Cancelled.
                    if (token.IsCancellationRequested) {
                        return OperationResult.Cancelled;
                    }
                    break;
            }

            return OperationResult.Completed;
        }

        private async Task HandleFailedAsync(BB.Controllers.ControllerBase controller, InGameCurrencyPaymentTicket ticket, BB.Controllers.IViewContext viewContext,
            CancellationToken token)
        {
            // Coins and powerups use different triggering params, and credits add a store
            // fallback. Server errors go to the error handler, and any other reason does nothing.
            switch (ticket.ErrorReason) {
                case NotEnoughCoinsErrorReason _:
                    await ShowOutOfCurrencyPopupAsync(PredefinedTriggeringParams.OutOfCurrencyPopupDisplay, controller, viewContext);
                    break;
                case NotEnoughPowerupsErrorReason _:
                    await ShowOutOfCurrencyPopupAsync(PredefinedTriggeringParams.OutOfCurrencyPopup, controller, viewContext);
                    break;
                case NotEnoughCreditsErrorReason _:
                    var processed = await ShowOutOfCurrencyPopupAsync(PredefinedTriggeringParams.OutOfCreditsPopupDisplay, controller, viewContext);
                    // Returns before opening the store if the token was cancelled while the popup
                    // was processed.
                    if (token.IsCancellationRequested) {
                        return;
                    }

                    // When no credits feature was found, or processing returned false, the Credits
                    // store tab opens instead. It is tagged with the feature id from the product
                    // context.
                    if (!processed) {
                        await _openStoreCommand.ExecuteAsync(controller, StoreTab.Credits, StoreOpeningContext.Create(StoreSourceType.IacPurchaseCreditPurchaseCommit,
                            ticket.Product.ProductContext.GetFeatureId().ToString()), viewContext);
                    }

                    break;
                case ServerErrorReason s:
                    // 117 matches RedeemServerIssue.ErrorCode.
                    await _paymentsErrorHandler.HandleServerErrorAsync(s.Exception, 117, viewContext, token);
                    break;
            }
        }

        private Task<bool> ShowOutOfCurrencyPopupAsync(TriggeringParams triggeringParams, 
            BB.Controllers.ControllerBase controller, BB.Controllers.IViewContext viewContext)
        {
            // Only the first fetched feature is shown. With none, the task returns false, so the
            // credits branch falls back to the store.
            var featureModel = _featuresFetcher.Fetch(triggeringParams).FirstOrDefault();
            return featureModel != null
                ? _featureProcessor.ProcessFeaturesImmediatelyAsync(controller, new[] { featureModel }, viewContext, true)
                : Task.FromResult(false);
        }
    }
}
