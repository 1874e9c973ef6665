/*
 * Runs a cash (store) purchase for one product and turns the outcome into a CashPaymentFlowResult.
 * BuyAsync first checks that the client can pay and that the SKU is available, then takes one of
 * two paths chosen by a setting. Both paths register a transaction with the payment API, pass the
 * product and its PaymentExtra to the payment service's Buy, and map the returned payment to a
 * PaymentStatus through ProcessPayment. The SDK-driven path holds a recovery-triggering lock and
 * lets the service run its own recovery first. The older path holds a lock that ignores recovery
 * events and reuses or recovers stored extras itself.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Cash.Analytics;
using BB.Features.Payments.Cash.Common;
using BB.Features.Payments.Cash.Models;
using BB.Features.Payments.Cash.Models.Payments;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Core.Recovery;
using BB.Features.Payments.Flows.Modules.Cash.Utils;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using BB.Utils;
using InAppPurchases;
using Core;
using PaymentStatus = BB.Features.Payments.Models.PaymentStatus;
using CashPaymentFlowResult = BB.Features.Payments.Cash.Models.CashPaymentFlowResult;

namespace BB.Features.Payments.Cash.Flow
{
    /// <summary>
    /// Keeps no mutable fields; per-purchase state travels in the PaymentExtra that the helpers
    /// pass to each other.
    /// </summary>
    public class CashPaymentFlow : ICashPaymentFlow
    {
        private readonly IPaymentFlowApi _paymentFlowApi;
        private readonly IPaymentService<PaymentExtra> _paymentService;
        private readonly ICashRecoveryService _purchaseRecoveryService;
        private readonly IRewardsManager _rewardsManager;
        private readonly IErrorHandler _errorHandler;
        private readonly IPaymentFlowInstrumentation _instrumentation;
        private readonly GameSession _gameSession;
        private readonly IRecoveryExtraIndexProvider _recoveryExtraIndexProvider;
        private readonly IPaymentExtraFactory _paymentExtraFactory;
        private readonly IPaymentModelProvider _paymentModelProvider;
        private readonly ICashPaymentFlowAnalytics _analytics;
        private readonly ICashPaymentFlowSettings _settings;
        private readonly IProductProvider _productProvider;

        public CashPaymentFlow(
            IPaymentFlowApi paymentFlowApi,
            IPaymentService<PaymentExtra> paymentService,
            ICashRecoveryService purchaseRecoveryService,
            IRewardsManager rewardsManager,
            IErrorHandler errorHandler,
            IPaymentFlowInstrumentation instrumentation,
            GameSession gameSession,
            IRecoveryExtraIndexProvider recoveryExtraIndexProvider,
            IPaymentExtraFactory paymentExtraFactory,
            IPaymentModelProvider paymentModelProvider,
            ICashPaymentFlowAnalytics analytics,
            ICashPaymentFlowSettings settings,
            IProductProvider productProvider)
        {
            _paymentFlowApi = paymentFlowApi;
            _paymentService = paymentService;
            _purchaseRecoveryService = purchaseRecoveryService;
            _rewardsManager = rewardsManager;
            _errorHandler = errorHandler;
            _instrumentation = instrumentation;
            _gameSession = gameSession;
            _recoveryExtraIndexProvider = recoveryExtraIndexProvider;
            _paymentExtraFactory = paymentExtraFactory;
            _paymentModelProvider = paymentModelProvider;
            _analytics = analytics;
            _settings = settings;
            _productProvider = productProvider;
        }

        /// <summary>
        /// Three outcomes are possible before any path runs: a client restriction returns
        /// RestrictedByClient, NotAvailable returns RestrictedBySku, and any other non-Available
        /// result is reported but the purchase still goes ahead.
        /// </summary>
        public async Task<CashPaymentFlowResult> BuyAsync(ProductModel product)
        {
            if (!_paymentService.CanMakePayments)
            {
                _errorHandler.Handle(new ReportableError(6633, $"Purchase restricted [sku:{product.Sku}]"));
                var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.RestrictedByClient);
                return new CashPaymentFlowResult(flowResult);
            }

            var purchaseAvailability = await _paymentService.IsAvailable(product.Sku);
            if (purchaseAvailability != ProductAvailabilityResult.Available)
            {
                // This extra only gives the error report its context; both purchase paths create
                // or pick their own.
                var extra = _paymentExtraFactory.Create(product);
                var message = string.Format("Failed to confirm product avaialability. Reason = [{0}]", purchaseAvailability);
                _errorHandler.Handle(new ReportableError(672, message)
                {
                    ErrorContext = new PaymentErrorContext(extra, null, message)
                });

                // For example, an availability result that is neither Available nor NotAvailable
                // is logged with code 672 and then falls through to the purchase below.
                if (purchaseAvailability == ProductAvailabilityResult.NotAvailable)
                {
                    var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.RestrictedBySku);
                    return new CashPaymentFlowResult(flowResult);
                }
            }

            // The old path runs entirely inside the using block below, so its disposable is
            // released when the flow returns or throws.
            if (_settings.RecoveryDependsOnSdk) return await RunPaymentFlowAsync(product);

            using (await _purchaseRecoveryService.LockAndIgnoreRecoveryEventsAsync(nameof(CashPaymentFlow) + "." + nameof(RunOldPaymentFlowAsync)))
                return await RunOldPaymentFlowAsync(product);
        }

        private async Task<CashPaymentFlowResult> RunPaymentFlowAsync(ProductModel product)
        {
            // The disposable spans recovery, the purchase and result mapping, and it is disposed
            // on return or on an exception.
            using (await _purchaseRecoveryService.LockTriggeringRecoveryAsync($"{nameof(CashPaymentFlow)}. Purchasing {product.Sku}"))
            {
                // A true result from RunRecovery ends this call with Failed, and no new purchase
                // is started.
                if (await TryToRecoverPurchaseAsync(product.Sku))
                {
                    var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.Failed);
                    return new CashPaymentFlowResult(flowResult);
                }

                var paymentFlowResult = await PurchaseProductAsync(product);
                // This path does no recovery of its own after buying, so NeedRecovery is turned
                // into Failed here instead of being returned.
                if (paymentFlowResult.PaymentFlowResult.Status == PaymentStatus.NeedRecovery)
                {
                    var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.Failed);
                    return new CashPaymentFlowResult(flowResult);
                }

                return paymentFlowResult;
            }
        }

        private async Task<bool> TryToRecoverPurchaseAsync(string productSku)
        {
            try
            {
                // CancellationToken.None means this recovery cannot be cancelled from the flow.
                return await _paymentService.RunRecovery(productSku, CancellationToken.None);
            }
            catch (AppException)
            {
                // AppException passes through unchanged; any other exception is wrapped so that
                // callers see a PaymentFlowUnexpectedException with the SKU in its message.
                throw;
            }
            catch (Exception e)
            {
                throw new PaymentFlowUnexpectedException($"RunRecovery failed for {productSku}.", e);
            }
        }

        /// <summary>
        /// Initiation must come before Buy: the transaction id returned by InitiateAsync is written
        /// to the extra, and Buy then carries that extra.
        /// </summary>
        private async Task<CashPaymentFlowResult> PurchaseProductAsync(ProductModel product)
        {
            var extra = _paymentExtraFactory.Create(product);
            IPayment<PaymentExtra> payment;
            try
            {
                var purchase = await _productProvider.GetProduct(product.Sku);
                var priceInfo = GetPurchasePriceInfo(purchase);
                var response = await _paymentFlowApi.InitiateAsync(extra.ProductId, extra.ProductSku, extra.PurchaseType, priceInfo.PurchasePrice, priceInfo.PurchaseCurrencyCode, priceInfo.FormattedPrice, extra.PurchaseContext, extra.GetContext());
                extra.TransactionId = response.transaction_id;
                _instrumentation.Instrument("initiated", extra);
            }
            catch (AppException e)
            {
                // Only an AppException from GetProduct or InitiateAsync becomes
                // InitiateTransactionFailed with the exception attached; other exceptions
                // propagate to the caller.
                var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.InitiateTransactionFailed)
                    .WithInitiateTransactionException(e);
                return new CashPaymentFlowResult(flowResult);
            }

            payment = await RunPaymentServiceBuyAsync(product.Sku, extra);
            return ProcessPayment(product, payment, extra);
        }

        /// <summary>
        /// Prefers stored extras for the SKU over starting a new transaction. A stored extra is
        /// recovered rather than bought again, and a new purchase that ends in NeedRecovery is
        /// recovered with the same extra.
        /// </summary>
        private async Task<CashPaymentFlowResult> RunOldPaymentFlowAsync(ProductModel product)
        {
            // The array is materialised once, so Length and the indexed pick below don't enumerate
            // the extras again.
            var extras = _paymentService.GetExtras(product.Sku).ToArray();
            PaymentExtra extra;
            if (extras.Any())
            {
                // With several stored extras the index provider chooses one modulo the count: for
                // 3 extras and a non-negative index of 7, 7 % 3 = 1 selects the second extra.
                extra = extras.Length > 1 ? extras.ElementAt(_recoveryExtraIndexProvider.GetIndex() % extras.Length) : extras.First();
                // Clears transient state left on the reused extra before it goes to recovery
                // below.
                if (extra.HasProductId) extra.TransientOld.Reset();
                // A stored extra that carries another user's id blocks the purchase: the error is
                // reported with code 6621 and Failed is returned without any recovery.
                if (!extra.UserId.IsNullOrEmpty() && extra.UserId != _gameSession.UserProfile.UserId)
                {
                    var message =
                        $"Product is blocked for purchase. Purchased transaction belongs to another user={extra.UserId}. TransactionId={extra.TransactionId}.";
                    _errorHandler.Handle(new ReportableError(6621, message)
                    {
                        ErrorContext = new PaymentErrorContext(extra, null, message)
                    });

                    var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.Failed);
                    return new CashPaymentFlowResult(flowResult);
                }

                // Otherwise the attempt is reported as an unfulfilled payment, and control skips
                // the else branch and goes to recovery with the stored extra.
                _errorHandler.Handle(new ReportableError(6600, $"Attempt to purchase unfulfilled payment. {product}")
                {
                    ErrorContext = new PaymentErrorContext(extra, null, null)
                });
            }
            else
            {
                extra = _paymentExtraFactory.Create(product);
                IPayment<PaymentExtra> payment;
                try
                {
                    var purchase = await _productProvider.GetProduct(product.Sku);
                    var priceInfo = GetPurchasePriceInfo(purchase);
                    var response = await _paymentFlowApi.InitiateAsync(extra.ProductId, extra.ProductSku, extra.PurchaseType, priceInfo.PurchasePrice, priceInfo.PurchaseCurrencyCode, priceInfo.FormattedPrice, extra.PurchaseContext, extra.GetContext());
                    extra.TransactionId = response.transaction_id;
                    _instrumentation.Instrument("initiated", extra);
                }
                catch (AppException e)
                {
                    var flowResult = new PaymentFlowResult(product, PaymentType.Cash, PaymentStatus.InitiateTransactionFailed)
                        .WithInitiateTransactionException(e);
                    return new CashPaymentFlowResult(flowResult);
                }

                payment = await RunPaymentServiceBuyAsync(product.Sku, extra);
                var paymentFlowResult = ProcessPayment(product, payment, extra);
                // Any status other than NeedRecovery is returned as is; NeedRecovery falls through
                // to recovery with this same extra.
                if (paymentFlowResult.PaymentFlowResult.Status != PaymentStatus.NeedRecovery) return paymentFlowResult;
            }

            // Reached either with a stored extra or after a fresh purchase that needs recovery.
            var paymentRecovered = await RunPaymentServiceRecoverAsync(product.Sku, extra);
            return ProcessPayment(product, paymentRecovered, extra);
        }

        private async Task<IPayment<PaymentExtra>> RunPaymentServiceBuyAsync(string sku, PaymentExtra extra)
        {
            try
            {
                // Uses the same rethrow-or-wrap rule as the recovery call, with Buy named in the
                // message.
                return await _paymentService.Buy(sku, extra);
            }
            catch (AppException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PaymentFlowUnexpectedException($"Buy failed for {sku}.", e);
            }
        }

        private async Task<IPayment<PaymentExtra>> RunPaymentServiceRecoverAsync(string sku, PaymentExtra extra)
        {
            try
            {
                // A payment matches only when its extra both equals the given extra and has the
                // same PurchaseGuid.
                return await _paymentService.Recover(sku, p => p.Extra.Equals(extra) && p.Extra.PurchaseGuid == extra.PurchaseGuid);
            }
            catch (AppException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PaymentFlowUnexpectedException($"Recover failed for {sku}.", e);
            }
        }

        /// <summary>
        /// Runs before any status is chosen, so a throw here leaves ProcessPayment without
        /// producing a result.
        /// </summary>
        private static void HandleExtra(PaymentExtra extra)
        {
            // A stored exception is thrown first, before the error-code check.
            extra.TransientOld.ThrowIfException();
            if (extra.TransientOld.HasErrorCode)
            {
                var code = extra.TransientOld.ErrorCode;
                // Only these two codes abort with PaymentFlowException; other codes are left to
                // HandlePurchased and HandleFailed.
                if (code.In(10003, 10001))
                    throw new PaymentFlowException($"Payment error code[{code}]");
            }
        }

        /// <summary>
        /// Chooses a status from the purchase state: a missing purchase, Purchased, UserCanceled,
        /// or anything else treated as interrupted or failed. It attaches rewards only for
        /// Purchased and a popup only for an interrupted payment.
        /// </summary>
        private CashPaymentFlowResult ProcessPayment(ProductModel product, IPayment<PaymentExtra> payment, PaymentExtra initialExtra)
        {
            PaymentStatus paymentFlowStatus;
            RewardModel[] rewards = null;
            PaymentDynamicPopupViewConfig popupViewConfig = null;

            var extra = payment.Extra;
            HandleExtra(payment.Extra);

            var purchaseResult = payment.Purchase;
            if (purchaseResult == null)
            {
                // A missing purchase is reported with the extra built before Buy, not with the one
                // on the payment.
                paymentFlowStatus = HandleNullPurchase(payment, initialExtra);
            }
            else if (purchaseResult.Status == PurchaseStatus.Purchased)
            {
                paymentFlowStatus = HandlePurchased(payment, out rewards);
            }
            else if (purchaseResult.Status == PurchaseStatus.UserCanceled)
            {
                paymentFlowStatus = HandleUserCancelled(payment);
            }
            else
            {
                // Every remaining purchase status becomes Interrupted when an interrupted-payment
                // config matches, and otherwise Failed.
                paymentFlowStatus = TryHandleInterruptedPayment(product, payment, out popupViewConfig)
                    ? PaymentStatus.Interrupted
                    : HandleFailed(payment);
            }

            // Clears the transient state of the payment's extra after the status has been derived
            // from it.
            extra.TransientOld.Reset();
            var result = new PaymentFlowResult(product, PaymentType.Cash, paymentFlowStatus, rewards)
            {
                FirstPayment = extra.TransientOld.FirstPurchase
            };
            // popupViewConfig is non-null only when TryHandleInterruptedPayment returned true.
            return new CashPaymentFlowResult(result, popupViewConfig);
        }

        private bool TryHandleInterruptedPayment(ProductModel product, IPayment<PaymentExtra> payment, out PaymentDynamicPopupViewConfig popupViewConfig)
        {
            popupViewConfig = null;
            // With both settings off, no payment model is built and nothing is reported.
            if (!_settings.InterruptedPaymentsProcessingEnabled && !_settings.ReportFailedPaymentsEnabled) return false;
            var paymentModel = _paymentModelProvider.GetModelFrom(payment);
            _analytics.ReportFailedPayment(paymentModel, product);
            // With only failed-payment reporting on, the payment is reported and false is
            // returned.
            if (!_settings.InterruptedPaymentsProcessingEnabled) return false;
            var paymentError = paymentModel.Error;
            if (paymentError.CausedBySdkPurchaseFlowError)
            {
                var purchaseError = paymentError.Purchase.Error;
                if (purchaseError.CausedByStoreError)
                {
                    // Configs are checked in order, and the first match sets the popup and wins.
                    foreach (var config in _settings.InterruptedPaymentsConfigs)
                    {
                        var storeError = purchaseError.StoreError;
                        // A match needs the config code at some level of the store error chain
                        // and, when a description is set, that text at any level, not necessarily
                        // the same one; for example, code "e1" matches "E1" on an inner error.
                        if (storeError.FindErrorCode(config.ErrorCode))
                            if (!config.HasErrorDescription || storeError.ContainsDescription(config.ErrorDescription))
                            {
                                popupViewConfig = new PaymentDynamicPopupViewConfig(config.PopupHeader, config.PopupBody);
                                return true;
                            }
                    }
                }
            }
            return false;
        }

        private PaymentStatus HandleNullPurchase(IPayment<PaymentExtra> payment, PaymentExtra initialExtra)
        {
            var extra = initialExtra;
            // A TransactionId error returns NeedRecovery without the "failed" instrumentation, so
            // the callers above can recover or turn it into Failed.
            if (payment.Error == PaymentError.TransactionId)
            {
                _errorHandler.Handle(new ReportableError(6600, $"Initiate purchase of unfulfilled payment. [id:{extra.ProductId}][sku:{extra.ProductSku}]")
                {
                    ErrorContext = new PaymentErrorContext(extra, payment.WarningDescription, payment.ErrorDescription)
                });
                return PaymentStatus.NeedRecovery;
            }

            _errorHandler.Handle(new ReportableError(672, $"Failed to initiate purchase of [id:{extra.ProductId}][sku:{extra.ProductSku}] with error[{payment.Error}]")
            {
                ErrorContext = new PaymentErrorContext(extra, payment.WarningDescription, payment.ErrorDescription)
            });

            _instrumentation.Instrument("failed", extra, payment);
            return PaymentStatus.Failed;
        }

        /// <summary>
        /// Derives the status from VerifyStatus: Fulfilled gives Completed, NotFulfilled gives
        /// Unrecoverable, and any other value stays Failed. Three TransientOld error codes then
        /// override the result.
        /// </summary>
        private PaymentStatus HandlePurchased(IPayment<PaymentExtra> payment, out RewardModel[] rewards)
        {
            var paymentFlowStatus = PaymentStatus.Failed;
            rewards = null;

            var extra = payment.Extra;
            if (payment.VerifyStatus == VerifyStatus.Fulfilled)
            {
                // Without a rewards group id the rewards are an empty array, not null, so a
                // Completed result always carries a non-null array.
                rewards = extra.TransientOld.HasRewardsGroupId
                    ? _rewardsManager.List(RewardEvent.Purchase).Where(r => r.GroupId == extra.TransientOld.RewardsGroupId).ToArray()
                    : Array.Empty<RewardModel>();
                paymentFlowStatus = PaymentStatus.Completed;
            }

            else if (payment.VerifyStatus == VerifyStatus.NotFulfilled)
            {
                paymentFlowStatus = PaymentStatus.Unrecoverable;
            }

            // These three codes replace whatever status was set above, even Completed, while any
            // rewards already collected are still returned.
            if (extra.TransientOld.HasErrorCode)
                switch (extra.TransientOld.ErrorCode)
                {
                    case 10021:
                        paymentFlowStatus = PaymentStatus.SubscriptionTransactionBelongsToAnotherUser;
                        break;
                    case 10023:
                        paymentFlowStatus = PaymentStatus.FacebookPurchaseIsPending;
                        break;
                    case 10022:
                        paymentFlowStatus = PaymentStatus.FacebookPurchaseIsPendingAndWillBeRefunded;
                        break;
                }

            return paymentFlowStatus;
        }

        private PaymentStatus HandleUserCancelled(IPayment<PaymentExtra> payment)
        {
            _instrumentation.Instrument("canceled", payment.Extra, payment);
            return PaymentStatus.Canceled;
        }

        private PaymentStatus HandleFailed(IPayment<PaymentExtra> payment)
        {
            var extra = payment.Extra;
            // A VerifyStatus of Failed is not reported here; any other status is reported with the
            // TransientOld error code, or with 6630 when there is none.
            if (payment.VerifyStatus != VerifyStatus.Failed)
            {
                var errorCode = extra.TransientOld.HasErrorCode ? extra.TransientOld.ErrorCode : 6630;
                _errorHandler.Handle(new ReportableError(errorCode, $"Purchase of [id:{extra.ProductId}][sku:{extra.ProductSku}] failed due to error[{payment.Error}]")
                {
                    ErrorContext = new PaymentErrorContext(extra, payment.WarningDescription, payment.ErrorDescription)
                });
            }

            return PaymentStatus.Failed;
        }

        private static PurchasePriceInfo GetPurchasePriceInfo(Product purchase)
        {
            // The parsed price is written with the invariant culture, so a parsed value of 4.99
            // becomes "4.99" whatever the device locale; a price that cannot be parsed becomes
            // "0".
            if (purchase.IsAvailable)
            {
                return new PurchasePriceInfo(
                    PaymentUtils.TryParsePrice(purchase.FormattedPrice, out var price) ? price.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0",
                    purchase.CurrencyCode,
                    purchase.FormattedPrice
                );
            }
            // An unavailable product falls back to PurchasePriceInfo.Default for the initiate
            // call.
            return PurchasePriceInfo.Default;
        }
    }
}
