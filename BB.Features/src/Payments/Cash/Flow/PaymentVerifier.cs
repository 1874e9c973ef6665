/*
 * Sets a payment's VerifyStatus to Verified, Failed or Postponed by redeeming it through the
 * payment flow API and recording the results in its PaymentExtra. Verify first stops early for
 * products already postponed in this instance, for expired recovery windows, and for purchases
 * tagged with another user id. Otherwise it redeems by transaction id when one is known and maps
 * HTTP failures and API error codes to a status. Postponed product names are kept per verifier
 * instance and are only ever added. Once a product is in that set, every later Verify for it here
 * returns Postponed without a request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Payments.Model;
using BB.Features.Communication.Payments.PaymentFlow;
using BB.Features.Communication.Payments.PaymentFlow.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using Core;
using InAppPurchases;
using XLog;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash.Flow
{
    public class PaymentVerifier<TPurchase> : IPaymentVerifier<TPurchase, PaymentExtra>
        where TPurchase : Purchase
    {
        private readonly Logger Log = LogManager.Default.GetLogger("PaymentVerifier");
        /// <summary>
        /// Product names whose verification was deferred; checked at the start of Verify and added
        /// to on a user mismatch and on some error codes.
        /// </summary>
        private readonly HashSet<string> _postponedProducts;
        private readonly IPurchaseValuesProvider<TPurchase> _purchaseValuesProvider;
        private readonly IPaymentFlowApi _paymentFlowApi;
        private readonly IPaymentFlowInstrumentation _instrumentation;
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly IErrorHandler _errorHandler;
        private readonly GameSession _gameSession;

        public PaymentVerifier(
            IPurchaseValuesProvider<TPurchase> purchaseValuesProvider,
            IPaymentFlowApi paymentFlowApi,
            IPaymentFlowInstrumentation instrumentation,
            IErrorHandler errorHandler,
            IPaymentsSettings paymentsSettings,
            GameSession gameSession
        )
        {
            _paymentFlowApi = paymentFlowApi;
            _instrumentation = instrumentation;
            _errorHandler = errorHandler;
            _paymentsSettings = paymentsSettings;
            _purchaseValuesProvider = purchaseValuesProvider;
            _gameSession = gameSession;
            _postponedProducts = new HashSet<string>();
        }

        public async Task Verify(Payment<TPurchase, PaymentExtra> payment)
        {
            Log.Info($"Verifying payment {payment}.");

            if (_postponedProducts.Contains(payment.ProductName))
            {
                Log.Warn(
                    "Purchase cannot be verified now, because its already in postponed purchases list.");
                payment.VerifyStatus = VerifyStatus.Postponed;
                return;
            }

            var values = _purchaseValuesProvider.GetValidationValues(payment.Purchase);
            var extra = payment.Extra;
            // A missing start time is set to now, so the first verification starts the recoverable
            // period, and RecoveryExpired cannot fire on that same call.
            if (!extra.HasStartTime)
            {
                extra.StartTime = Time.UnixTimestamp;
            }

            // Expired payments are reported as error 6620 to the error reporter only and marked
            // Failed without contacting the API; the Failed instrumentation at the end is skipped.
            if (RecoveryExpired(extra.StartTime))
            {
                _errorHandler.Handle(new ReportableError(
                    error: 6620,
                    reportingStrategy: ReportingStrategy.ErrorReporterOnly)
                {
                    ErrorContext = new PaymentErrorContext(extra)
                });

                payment.VerifyStatus = VerifyStatus.Failed;
                Log.Info("Purchase verification is finished. Purchase is unrecoverable.");
                return;
            }

            // Transient is reset after the early exits and before this attempt sets any of its
            // fields.
            extra.Transient.Reset();

            // A purchase tagged with a user id other than the current profile's is postponed for
            // its product in this instance; an empty user id is treated as a match.
            if (!string.IsNullOrEmpty(extra.UserId) && extra.UserId != _gameSession.UserProfile.UserId)
            {
                _postponedProducts.Add(payment.ProductName);
                payment.VerifyStatus = VerifyStatus.Postponed;
                Log.Info(
                    "Purchase verification is finished. Purchase verification is postponed for the current session.");
                return;
            }

            // The request is started before the attempt is instrumented, and it is awaited only
            // afterwards.
            var response = extra.HasTransactionId
                ? _paymentFlowApi.RedeemAsync(extra.TransactionId, values)
                : _paymentFlowApi.RedeemAsync(values);

            _instrumentation.Instrument(TransactionStatusType.RedemptionAttempt, extra, payment);

            var httpResponse = await response;
            // A transport-level failure always gives Postponed. If EnsureSuccess throws an
            // AppException, it is stored on Transient and RedemptionFailed is instrumented;
            // RedemptionComplete is not.
            if (httpResponse.HttpResponse.IsFailed)
            {
                payment.VerifyStatus = VerifyStatus.Postponed;

                try
                {
                    httpResponse.EnsureSuccess();
                }
                catch (AppException e)
                {
                    _instrumentation.Instrument(TransactionStatusType.RedemptionFailed, extra, payment);
                    extra.Transient.Exception = e;
                }
            }
            else
            {
                var apiResponse = httpResponse.GetResult();
                if (apiResponse.IsSuccessful)
                {
                    payment.VerifyStatus = VerifyStatus.Verified;
                    UpdateExtra(extra, apiResponse.Data);
                }
                else
                {
                    // Only code 10020 sets silence, which suppresses the error report below.
                    bool silence = false;

                    // Example: code 10008 gives Postponed and adds the product to the postponed
                    // set, so later calls in this instance stop at the first check. Any unlisted
                    // code also gives Postponed but is not added to the set.
                    switch (apiResponse.ErrorCode)
                    {
                        case 10005:
                        case 10006:
                        case 10011:
                        case 10013:
                        case 10014:
                        case 10015:
                        case 10016:
                            payment.VerifyStatus = VerifyStatus.Failed;
                            break;

                        case 10020:
                            payment.VerifyStatus = VerifyStatus.Failed;
                            silence = true;
                            break;

                        case 10001:
                        case 10003:
                        case 10007:
                        case 10008:
                        case 10009:
                        case 10010:
                            payment.VerifyStatus = VerifyStatus.Postponed;
                            _postponedProducts.Add(payment.ProductName);
                            break;

                        // These two error codes are still handled as a successful redemption, and
                        // the extra is updated from the response data.
                        case 10004:
                        case 10012:
                            payment.VerifyStatus = VerifyStatus.Verified;
                            UpdateExtra(extra, apiResponse.Data);
                            break;

                        default:
                            payment.VerifyStatus = VerifyStatus.Postponed;
                            break;
                    }

                    // Every unsuccessful response stores its error code on Transient, whatever
                    // status was chosen.
                    var errorCode = (int)apiResponse.ErrorCode;
                    extra.Transient.ErrorCode = errorCode;
                    // The report details list the validation values as "key":value pairs joined by
                    // semicolons, and the context carries the API error description.
                    if (!silence)
                    {
                        _errorHandler.Handle(new ReportableError(
                            error: errorCode,
                            details: "Request values:" +
                                     string.Join(";", values.Select(v => $"\"{v.Key}\":{v.Value}")),
                            reportingStrategy: ReportingStrategy.AnalyticsErrorReporter)
                        {
                            ErrorContext =
                                new PaymentErrorContext(extra, null, apiResponse.ErrorDescription)
                        });
                    }
                }

                // RedemptionComplete is instrumented for every parsed response, successful or not.
                _instrumentation.Instrument(TransactionStatusType.RedemptionComplete, extra, payment);
            }

            // Verified emits Succeded and then PurchaseConfirmation, Failed emits Failed, and
            // Postponed emits nothing here.
            if (payment.VerifyStatus == VerifyStatus.Verified)
            {
                _instrumentation.Instrument(TransactionStatusType.Succeded, extra, payment);
                _instrumentation.Instrument(TransactionStatusType.PurchaseConfirmation, extra, payment);
            }
            else if (payment.VerifyStatus == VerifyStatus.Failed)
            {
                _instrumentation.Instrument(TransactionStatusType.Failed, extra, payment);
            }

            Log.Info("Purchase verification is finished.");
        }

        /// <summary>
        /// Checks the time since the start timestamp, in seconds, against the setting. Example: a
        /// 60-minute period and a start 4000 seconds ago give 66m40s &gt; 60m, so the payment is
        /// expired. A zero or negative period disables expiry.
        /// </summary>
        private bool RecoveryExpired(long creationTimestamp)
        {
            return _paymentsSettings.RecoverablePeriod.TotalMinutes > 0 &&
                   TimeSpan.FromSeconds(Time.UnixTimestamp - creationTimestamp) >
                   _paymentsSettings.RecoverablePeriod;
        }

        /// <summary>
        /// Sets the transaction id and first-purchase flag every time. Sets the rewards group id
        /// only when the response lists rewards, and converts the transaction's own rewards into
        /// RecoveredRewards when there are any. Finally applies the transaction context to the
        /// extra.
        /// </summary>
        private static void UpdateExtra(PaymentExtra extra, RedeemResponse data)
        {
            var transaction = data.transaction;
            extra.TransactionId = transaction.id;
            extra.Transient.FirstPurchase = data.first_purchase;

            var responseRewards = data.rewards;

            if (!responseRewards.IsNullOrEmpty())
            {
                extra.Transient.RewardsGroupId = data.RewardsGroupId;
            }

            if (!transaction.rewards.IsNullOrEmpty())
            {
                extra.Transient.RecoveredRewards = transaction.rewards.Select(RewardDataConverter.ToModel).ToArray();
            }

            extra.Update(data.transaction.context);
        }
    }
}
