/*
 * Verifies a store purchase against the server's redeem endpoint and records the outcome on the
 * payment. VerifyAsync wraps VerifyPaymentAsync, copies the result and its VerifyStatus onto the
 * payment, and passes any error to the error handler and analytics; exceptions are recorded,
 * reported and rethrown. VerifyPaymentAsync first runs local checks: products postponed earlier by
 * this instance, an expired recovery window, and a transaction owned by another user. It then
 * redeems, maps the HTTP outcome or the server result code to a result, and sends instrumentation
 * statuses along the way. Products that fail with a server-side or wrong-user error are kept in a
 * per-instance dictionary, so later attempts for them return at once without a request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Utils;
using InAppPurchases;
using XLog;
using PaymentExtra = BB.Features.Payments.Flows.Modules.Cash.Core.Models.PaymentExtra;
using BB.Features.Payments.Cash.Analytics;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Common.ErrorHandling;

namespace BB.Features.Payments.Cash.Flow
{
    public class OldPaymentVerifier<TPurchase> : IOldPaymentVerifier<TPurchase> where TPurchase : Purchase
    {
        /// <summary>
        /// Products that must not be redeemed again by this instance, keyed by product name and
        /// mapped to the result that blocked them. Entries are only added, never removed, so a
        /// product stays blocked for as long as this verifier lives.
        /// </summary>
        private readonly Dictionary<string, PaymentsVerificationResult> _postponedProducts;
        private readonly ICashPaymentStoreSpecificParamsFactory<TPurchase> _purchaseValuesProvider;
        private readonly IPaymentFlowApi _paymentFlowApi;
        private readonly IPaymentFlowInstrumentation _instrumentation;
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly IErrorHandler _errorHandler;
        private readonly GameSession _gameSession;
        private readonly ICashPaymentFlowAnalytics _analytics;
        private readonly Logger Log = PaymentsFeature.GetLogger("PaymentVerifier");

        public OldPaymentVerifier(ICashPaymentStoreSpecificParamsFactory<TPurchase> purchaseValuesProvider,
                                  IPaymentFlowApi paymentFlowApi,
                                  IPaymentFlowInstrumentation instrumentation,
                                  IErrorHandler errorHandler,
                                  IPaymentsSettings paymentsSettings,
                                  GameSession gameSession,
                                  ICashPaymentFlowAnalytics analytics)
        {
            _paymentFlowApi = paymentFlowApi;
            _instrumentation = instrumentation;
            _errorHandler = errorHandler;
            _paymentsSettings = paymentsSettings;
            _purchaseValuesProvider = purchaseValuesProvider;
            _gameSession = gameSession;
            _analytics = analytics;
            _postponedProducts = new Dictionary<string, PaymentsVerificationResult>();
        }

        /// <summary>
        /// VerifyStatus is set only on the normal path. When an exception escapes, the result is
        /// stored on TransientOld and reported, but VerifyStatus keeps its earlier value and the
        /// exception is rethrown to the caller.
        /// </summary>
        public async Task VerifyAsync(Payment<TPurchase, PaymentExtra> payment)
        {
            try
            {
                Log.Info($"Verifying payment '{payment}'.");
                var verificationResult = await VerifyPaymentAsync(payment);

                payment.Extra.TransientOld.VerificationResult = verificationResult;
                payment.VerifyStatus = verificationResult.VerifyStatus;
                Log.Info($"Purchase verification finished with result '{verificationResult}'.");
                ReportErrorIfAny(verificationResult, payment);
            }
            catch (Exception ex)
            {
                Log.Warn("Purchase verification failed with exception.", ex);
                var verificationResult = PaymentsVerificationResult.VerificationError.UnhandledExceptionOccured(ex);
                payment.Extra.TransientOld.VerificationResult = verificationResult;
                ReportErrorIfAny(verificationResult, payment);

                throw;
            }
        }

        /// <summary>
        /// Does nothing for a result without an error. Otherwise it sends the error handler one
        /// reportable error, with the root cause in its description and a payments context built
        /// from the result and the payment's extra, and then reports the failure to analytics.
        /// </summary>
        private void ReportErrorIfAny(PaymentsVerificationResult verificationResult, Payment<TPurchase, PaymentExtra> payment)
        {
            if (!verificationResult.HasError) return;
            var error = verificationResult.Error;
            var paymentsErrorContext = new PaymentsErrorContext(new PaymentVerificationResultIssueAdapter(verificationResult, payment.Extra));
            var description = $"Payment verification failed with error '{error.RootCause}'.";
            var reportableError = new BB.Features.ErrorHandling.ErrorReporter.ReportableError(error.ErrorCode, description, error.ExceptionToReport) { ErrorContext = paymentsErrorContext };
            _errorHandler.Handle(reportableError);
            _analytics.ReportFailedPaymentVerification(verificationResult, payment.Extra);
        }

        private async Task<PaymentsVerificationResult> VerifyPaymentAsync(Payment<TPurchase, PaymentExtra> payment)
        {
            // A product recorded earlier by this instance returns a postponed result with
            // VerifyStatus.Error that wraps the original failure, without contacting the server.
            if (_postponedProducts.ContainsKey(payment.ProductName))
            {
                var failReason = _postponedProducts[payment.ProductName];
                return PaymentsVerificationResult.ClientPaymentFlowError.PostponedForCurrentSession(VerifyStatus.Error, failReason);
            }

            // The store-specific parameters are built once from the purchase and used both as the
            // redeem payload and in the server error results below.
            var storePayload = _purchaseValuesProvider.CreateParams(payment.Purchase);
            var extra = payment.Extra;

            // The first verification of a payment stamps its start time, so the recovery window
            // counts from then and repeated attempts keep that first stamp.
            if (!extra.HasStartTime)
            {
                extra.StartTime = Time.UnixTimestamp;
            }

            // A payment outside the recovery window ends as Failed rather than Error and is not
            // added to the postponed products.
            if (RecoveryExpired(extra.StartTime))
            {
                var failReason = PaymentsVerificationResult.ClientPaymentFlowError.InterruptedDueExceedingRecoveryTime(VerifyStatus.Failed);
                return failReason;
            }
            // Reset runs only after the early returns above, so those returns leave the transient
            // data from any earlier attempt in place.
            extra.TransientOld.Reset();
            // A payment tagged with a user id that differs from the signed-in user is blocked for
            // the rest of this verifier's life; an empty user id skips the check. Add throws on a
            // key that is already present, but the lookup at the top of the method has already
            // returned for any product recorded before.
            if (!extra.UserId.IsNullOrEmpty() && extra.UserId != _gameSession.UserProfile.UserId)
            {
                var failReason = PaymentsVerificationResult.ClientPaymentFlowError.InterruptedDueTransactionBelongsToAnotherUser(VerifyStatus.Error);
                _postponedProducts.Add(payment.ProductName, failReason);
                return failReason;
            }

            // With a known transaction id the redeem targets that transaction; otherwise the
            // server gets only the store payload. The task is created before the attempt is
            // instrumented and awaited after it.
            var responseTask = extra.HasTransactionId
                ? _paymentFlowApi.RedeemAsync(extra.TransactionId, storePayload)
                : _paymentFlowApi.RedeemAsync(storePayload);

            _instrumentation.Instrument(IPaymentFlowInstrumentation.StatusRedemptionAttempt, extra, payment);
            var response = await responseTask;

            PaymentsVerificationResult result;
            // For an HTTP failure, EnsureSuccess is used to turn the response into an
            // AppException, which is kept on TransientOld and becomes an expected-error result. If
            // EnsureSuccess returns without throwing, the result is an unexpected HTTP error
            // instead, and no RedemptionFailed status is sent.
            if (response.HttpResponse.IsFailed)
            {
                try
                {
                    response.EnsureSuccess();
                    result = PaymentsVerificationResult.ClientInfrastructureError.FailedWithUnexpectedHttpError(VerifyStatus.Error, response);
                }
                catch (Core.AppException e)
                {
                    _instrumentation.Instrument(IPaymentFlowInstrumentation.StatusRedemptionFailed, extra, payment);
                    extra.TransientOld.Exception = e;
                    result = PaymentsVerificationResult.ClientInfrastructureError.FailedWithExpectedError(VerifyStatus.Error, e, response);
                }
            }
            else
            {
                // A response that passed HTTP carries its own success flag and error code, and
                // these decide the result below.
                var data = response.GetResult();
                if (data.IsSuccessful)
                {
                    UpdateExtra(extra, data.Data);
                    result = PaymentsVerificationResult.Succeed(VerifyStatus.Verified);
                }
                else
                {
                    // The raw error code is cast to ResponseResultCode; a value with no case below
                    // falls to default and ends as Error.
                    var redeemResult = (ResponseResultCode) data.ErrorCode;
                    var redeemMessage = data.ErrorDescription;

                    switch (redeemResult)
                    {
                        // Codes for a purchase the server will never redeem end as Failed and are
                        // not postponed, so a later attempt in this session still reaches the
                        // server.
                        case ResponseResultCode.ProductAlreadyClaimed:
                        case ResponseResultCode.ProductIdDoNotMatch:
                        case ResponseResultCode.ReceiptExpired:
                        case ResponseResultCode.RedeemExpired:
                        case ResponseResultCode.PurchaseBelongsToOtherUser:
                        case ResponseResultCode.SaleNotFound:
                        case ResponseResultCode.SaleExpired:
                        case ResponseResultCode.RedeemedFormatInvalid:
                        case ResponseResultCode.RedeemedPurchaseMismatch:
                            result = PaymentsVerificationResult.ServerPaymentFlowError.FailedAsUnrecoverableError(VerifyStatus.Failed, redeemResult, redeemMessage, storePayload);
                            break;
                        // Server-side faults end as Error and block the product for the rest of
                        // this verifier's life, so no retry goes out from this instance.
                        case ResponseResultCode.ServerError:
                        case ResponseResultCode.SaveTransactionFailed:
                        case ResponseResultCode.RedisError:
                        case ResponseResultCode.RedeemStoreServerConnectionError:
                        case ResponseResultCode.AgentError:
                        case ResponseResultCode.CouldNotLockTransaction:
                            result = PaymentsVerificationResult.ServerPaymentFlowError.FailedAndPostponedError(VerifyStatus.Error, redeemResult, redeemMessage, storePayload);
                            _postponedProducts.Add(payment.ProductName, result);
                            break;
                        // These two codes still copy the response data onto the extra and count
                        // the payment as Verified, while the result carries the server's code and
                        // message.
                        case ResponseResultCode.ReceiptFormatInvalid:
                        case ResponseResultCode.NoItemsToRedeem:
                            UpdateExtra(extra, data.Data);
                            result = PaymentsVerificationResult.ServerPaymentFlowError.VerifiedWithDeveloperError(VerifyStatus.Verified, redeemResult, redeemMessage, storePayload);
                            break;
                        default:
                            result = PaymentsVerificationResult.ServerPaymentFlowError.FailedWithUnexpectedServerError(VerifyStatus.Error, redeemResult, redeemMessage, storePayload);
                            break;
                    }
                    // The numeric code is stored for every server error branch;
                    // PaymentFlowInstrumentation puts it into the event and into the redeem event
                    // description.
                    extra.TransientOld.ErrorCode = (int) redeemResult;
                }
                // RedemptionComplete is sent for every response that passed HTTP, whether the
                // server reported success or an error code.
                _instrumentation.Instrument(IPaymentFlowInstrumentation.StatusRedemptionComplete, extra, payment);
            }

            if (payment.VerifyStatus == VerifyStatus.Verified)
            {
                _instrumentation.Instrument(IPaymentFlowInstrumentation.StatusSucceeded, extra, payment);
                _instrumentation.Instrument(IPaymentFlowInstrumentation.StatusPurchaseConfirmation, extra, payment);
            }
            else if (payment.VerifyStatus == VerifyStatus.Failed)
            {
                _instrumentation.Instrument(IPaymentFlowInstrumentation.StatusFailed, extra, payment);
            }

            return result;
        }

        /// <summary>
        /// Returns false when the configured period is zero or negative, which turns the window
        /// off. Otherwise the seconds since creation are compared with the period: with a 30-minute
        /// period and a payment started 3600 seconds ago, 60 minutes exceeds 30 and recovery has
        /// expired.
        /// </summary>
        private bool RecoveryExpired(long creationTimestamp)
        {
            return _paymentsSettings.RecoverablePeriod.TotalMinutes > 0 &&
                   TimeSpan.FromSeconds(Time.UnixTimestamp - creationTimestamp) > _paymentsSettings.RecoverablePeriod;
        }

        /// <summary>
        /// Copies the server transaction id, the first-purchase flag and the transaction context
        /// onto the extra. The rewards group id is taken only when the response lists rewards, so a
        /// null or empty list leaves that field as it was.
        /// </summary>
        private static void UpdateExtra(PaymentExtra extra, RedeemResponse data)
        {
            var transaction = data.transaction;
            extra.TransactionId = transaction.id;
            extra.TransientOld.FirstPurchase = data.first_purchase;
            if (!data.rewards.IsNullOrEmpty())
            {
                extra.TransientOld.RewardsGroupId = data.RewardsGroupId;
            }
            extra.Update(data.transaction.context);
        }
    }
}
