/*
 * Decides the verification status of a cash purchase by redeeming it on the app server, or hands
 * it to the older verifier when settings switch the new flow off. Verify wraps VerifyPaymentAsync,
 * which runs local checks (session-postponed product, recovery window, owning user) before calling
 * RedeemAsync. A faulted server result goes to ProcessServerError, which maps the error code to a
 * status. Each outcome is recorded as issues, error reasons or rewards on the payment's ticket
 * builder. Some outcomes put the product name into a per-instance dictionary, so later
 * verifications of that product return Postponed without a server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Communication.Rewards.Dto;
using InAppPurchases;
using Core;
using Core.Network;
using Newtonsoft.Json;
using Time = BB.Time;
using XLog;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Payments.Flows.Common;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues;
using BB.Features.Payments.Flows.Modules.Cash.Utils;
using BB.Features.Payments.Models;
using BB.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash.Core
{
    public class PaymentVerifier<TPurchase> : IPaymentVerifier<TPurchase, PaymentExtra>
        where TPurchase : Purchase
    {
        private readonly ICashPaymentStoreSpecificParamsFactory<TPurchase> _cashPaymentStoreSpecificParamsFactory;
        private readonly Payments.Cash.Flow.IOldPaymentVerifier<TPurchase> _oldPaymentVerifier;
        private readonly IAppServerCashApi _appServerCashApi;
        private readonly ICashPaymentsInstrumentation _instrumentation;
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly GameSession _gameSession;
        private readonly IRewardsRepository _rewardsRepository;
        
        private readonly XLog.Logger _log = PaymentsFeature.GetLogger("PaymentVerifier");
        
        /// <summary>
        /// Product names postponed for the life of this instance, each with the issue that caused
        /// it. The owner-mismatch check and some server error codes fill it, and the start of
        /// VerifyPaymentAsync reads it. Entries are never removed here.
        /// </summary>
        private readonly Dictionary<string, PaymentIssue> _postponedProducts = new Dictionary<string, PaymentIssue>();
        
        public PaymentVerifier(
            Payments.Cash.Flow.IOldPaymentVerifier<TPurchase> oldPaymentVerifier,
            ICashPaymentStoreSpecificParamsFactory<TPurchase> cashPaymentStoreSpecificParamsFactory,
            IAppServerCashApi appServerCashApi,
            ICashPaymentsInstrumentation instrumentation,
            IPaymentsSettings paymentsSettings,
            GameSession gameSession,
            IRewardsRepository rewardsRepository)
        {
            _oldPaymentVerifier = oldPaymentVerifier;
            _appServerCashApi = appServerCashApi;
            _instrumentation = instrumentation;
            _paymentsSettings = paymentsSettings;
            _cashPaymentStoreSpecificParamsFactory = cashPaymentStoreSpecificParamsFactory;
            _gameSession = gameSession;
            _rewardsRepository = rewardsRepository;
        }
        
        /// <summary>
        /// Sets payment.VerifyStatus from VerifyPaymentAsync and emits instrumentation for it. When
        /// settings disable the new flow, it only awaits the old verifier and leaves the ticket
        /// builder untouched. Exceptions are logged, added to the ticket as an unexpected issue and
        /// rethrown.
        /// </summary>
        public async Task Verify(Payment<TPurchase, PaymentExtra> payment)
        {
            if (_paymentsSettings.UseNewCashPaymentFlow == false)
            {   
                await _oldPaymentVerifier.VerifyAsync(payment);
                return;
            }

            var paymentTicketBuilder = payment.Extra.PaymentTicketBuilder;
            try
            {
                _log.Info($"Verifying payment '{payment}'.");
                var verifyStatus = await VerifyPaymentAsync(payment);

                payment.VerifyStatus = verifyStatus;

                InstrumentPayment(payment);
                _log.Info($"Purchase verification finished with result '{payment.VerifyStatus}'.");
            }
            catch (Exception exc)
            {
                _log.Warn("Purchase verification failed with exception.", exc);

                paymentTicketBuilder.WithIssue(new VerificationUnexpectedIssue(exc));

                throw;
            }
            finally
            {
                // Runs on success and failure alike, stamping every VerificationIssue on the
                // ticket with the final status. After an exception, VerifyStatus was not assigned
                // in this call, so the issues get whatever value the payment already held.
                paymentTicketBuilder.PopulateIssues<VerificationIssue>(iss => iss.VerifyStatus = payment.VerifyStatus);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: session postponement, start time, recovery window, user
        /// ownership, then the server redeem. The first check that fails records an issue and
        /// returns its status, so a product already postponed is never redeemed again by this
        /// instance.
        /// </summary>
        private async Task<VerifyStatus> VerifyPaymentAsync(Payment<TPurchase, PaymentExtra> payment)
        {
            var extra = payment.Extra;
            var paymentTicketBuilder = extra.PaymentTicketBuilder;

            if (_postponedProducts.ContainsKey(payment.ProductName))
            {
                var postponedPurchaseIssue = _postponedProducts[payment.ProductName];

                paymentTicketBuilder.WithIssue(new PostponedForCurrentSessionIssue(postponedPurchaseIssue));

                return VerifyStatus.Postponed;
            }

            // The first verification of a payment without a start time stamps the current Unix
            // time, so the recovery window counts from that attempt; later attempts reuse the
            // stored value.
            if (extra.HasStartTime == false)
            {
                extra.StartTime = Time.UnixTimestamp;
            }

            if (RecoveryExpired(extra.StartTime))
            {
                paymentTicketBuilder.WithIssue(new ExceedRecoveryTimeIssue());

                return VerifyStatus.Unrecoverable;
            }

            // An empty stored user id skips this check. A different user id postpones the product
            // for the rest of this instance. Add cannot meet a duplicate key here, because
            // products already in the dictionary returned above.
            if (extra.UserId.IsNullOrEmpty() == false && extra.UserId != _gameSession.UserProfile.UserId)
            {
                var issue = new TransactionBelongsToAnotherUserIssue();
                _postponedProducts.Add(payment.ProductName, issue);
                
                paymentTicketBuilder.WithIssue(issue);

                return VerifyStatus.Postponed;
            }

            var storeSpecificParams = _cashPaymentStoreSpecificParamsFactory.CreateParams(payment.Purchase);
            // Server failures are read from the returned Result through IsFaulted and Exception
            // rather than caught here.
            var resultTask = await RedeemAsync(payment, extra, storeSpecificParams);

            // Network errors and unknown exceptions both give Postponed, so the payment can be
            // retried later. Only API response errors get code-specific handling in
            // ProcessServerError.
            if (resultTask.IsFaulted)
            {
                switch (resultTask.Exception)
                {
                    case NetworkException networkException:
                        paymentTicketBuilder.WithIssue(new RedeemUnexpectedIssue(networkException));
                        return VerifyStatus.Postponed;

                    case ApiResponseException apiResponseException:
                        return ProcessServerError(payment, apiResponseException, storeSpecificParams);

                    default:
                        paymentTicketBuilder.WithIssue(new RedeemUnexpectedIssue(resultTask.Exception));
                        return VerifyStatus.Postponed;
                }
            }

            _instrumentation.Instrument("redemption_complete", extra, payment);
            var redeemResponse = resultTask.Data;
            var transactionDto = redeemResponse.transaction;
            // The server's transaction context and id are written back onto the payment extra.
            // That id is what RedeemAsync sends on later attempts whenever the extra reports
            // HasTransactionId.
            extra.Update(transactionDto.context);
            extra.TransactionId = transactionDto.id;
            // The response's reward list only decides whether any rewards apply. The models
            // themselves come from the rewards repository: purchase rewards whose GroupId equals
            // the response's RewardsGroupId. A null or empty list gives an empty array.
            var userRewards = redeemResponse.rewards.IsNullOrEmpty()
                                ? Array.Empty<RewardModel>()
                                : _rewardsRepository.Get(RewardEvent.Purchase)
                                                    .Where(r => r.GroupId == redeemResponse.RewardsGroupId)
                                                    .ToArray();
                
            paymentTicketBuilder.WithRewards(redeemResponse.first_purchase, userRewards);
            return VerifyStatus.Success;
        }
        
        /// <summary>
        /// Logs a redemption_attempt event before each server call. Passes the stored transaction
        /// id, or null when the extra has none, along with the store-specific parameters.
        /// </summary>
        private Task<Result<RedeemResponse>> RedeemAsync(IPayment<PaymentExtra> payment, PaymentExtra extra, IDictionary<string, string> storeSpecificParams)
        {
            _instrumentation.Instrument("redemption_attempt", extra, payment);
            
            return Result<RedeemResponse>.FromAsync(() =>
                _appServerCashApi.RedeemAsync(extra.HasTransactionId ? extra.TransactionId : (ulong?)null, storeSpecificParams));
        }
        
        /// <summary>
        /// Maps an API error code to a status and ticket entries. Codes added to the postponed
        /// dictionary block further verification of that product in this instance. The default
        /// branch postpones without recording, so the next verification calls the server again.
        /// </summary>
        private VerifyStatus ProcessServerError(IPayment<PaymentExtra> payment, ApiResponseException apiResponseException, IDictionary<string, string> storeSpecificParams)
        {
            var paymentTicketBuilder = payment.Extra.PaymentTicketBuilder;
            var errorCode = (int)apiResponseException.ErrorCode;
            var errorDescription = apiResponseException.ErrorDescription;

            switch (errorCode)
            {
                //10005.PAYMENT_INTENT_ALREADY_CLOSED
                //10006.PAYMENT_INTENT_ALREADY_CANCELED
                //10011.STORE_PREVIOUSLY_REFUNDED
                //10013.STORE_CHARGEBACK
                //10014.GOOGLE_PLAY_PAYMENT_PENDING
                //10015.GOOGLE_PLAY_PAYMENT_SUSPENDED
                //10016.SUBSCRIPTION_REFUNDED(deprecated, the same as CHARGEBACK)
                //10020.SUBSCRIPTION_OFFER_CHANGED
                case 10005:
                case 10006:
                case 10011:
                case 10013:
                case 10014:
                case 10015:
                case 10016:
                case 10020:
                    // These codes end the payment as Unrecoverable without touching the postponed
                    // dictionary.
                    paymentTicketBuilder.WithIssue(new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed due server error. Transaction will be closed as unrecoverable.", 
                        storeSpecificParams));

                    return VerifyStatus.Unrecoverable;


                //10021.SUBSCRIPTION_BELONGS_TO_ANOTHER_USER
                case 10021:
                    var serverIssue = new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed due server error. Transaction will be closed as unrecoverable.", 
                        storeSpecificParams);
                    
                    // Unlike the group above, this code also records the product as postponed.
                    // Later verifications in this instance therefore return Postponed before
                    // reaching the server, while this call returns Unrecoverable.
                    _postponedProducts.Add(payment.ProductName, serverIssue);
                    paymentTicketBuilder
                        .WithIssue(serverIssue)
                        .WithIssue(new SubscriptionBelongsToAnotherUserIssue());

                    return VerifyStatus.Unrecoverable;

                //10001.PLAYERS_MISMATCH
                //10003.IXTALOR_CURRENT_PLAYER_IS_NULL
                case 10001:
                case 10003:
                    var playersMismatchServerIssue = new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed and postponed due server error.", 
                        storeSpecificParams);
                    
                    // Postponed and recorded, so this instance does not retry the product. The
                    // extra RedeemTransactionIssue carries the error code.
                    _postponedProducts.Add(payment.ProductName, playersMismatchServerIssue);
                    paymentTicketBuilder
                        .WithIssue(playersMismatchServerIssue)
                        .WithIssue(new RedeemTransactionIssue(errorCode));
                    
                    return VerifyStatus.Postponed;

                //10007.HOLDING_STILL
                //10008.EXPIRED
                //10009.CANCELED_VOLUNTARILY
                //10010.CANCELED_SYSTEM
                case 10007:
                case 10008:
                case 10009:
                case 10010:
                    var issue = new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed and postponed due server error.", storeSpecificParams);
                    
                    _postponedProducts.Add(payment.ProductName, issue);
                    paymentTicketBuilder.WithIssue(issue);
                    
                    return VerifyStatus.Postponed;

                //10004.ALREADY_COMPLETED
                //10012.ALREADY_RESTORED
                case 10004:
                case 10012:
                    paymentTicketBuilder.WithIssue(new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is completed with non-ordinal case.", storeSpecificParams));
                    // The server has already finished this transaction, so it is reported as
                    // AlreadyVerified rather than Success, and InstrumentPayment emits nothing for
                    // it.
                    return VerifyStatus.AlreadyVerified;

                //10022.PENDING
                case 10022:
                    // Both pending codes end as Unrecoverable and differ only in the error reason
                    // attached: auto-refundable here, plain pending for 10023 below.
                    var pendingIssue = new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed due server error. Transaction will be closed as unrecoverable.",
                        storeSpecificParams);

                    paymentTicketBuilder.WithIssue(pendingIssue)
                                        .WithErrorReason(new PendingPurchaseAutoRefundableErrorReason());
                    return VerifyStatus.Unrecoverable;

                //10023.PENDING_DURING_PURCHASE
                case 10023:
                    var pendingDuringPurchaseIssue = new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed due to Facebook pending purchase.",
                        storeSpecificParams);
                    paymentTicketBuilder
                        .WithIssue(pendingDuringPurchaseIssue)
                        .WithErrorReason(new PendingPurchaseErrorReason());
                    return VerifyStatus.Unrecoverable;
                
                default:
                    paymentTicketBuilder.WithIssue(new RedeemServerIssue(errorCode, errorDescription,
                        $"Verification is failed and postponed due server error.", storeSpecificParams));

                    return VerifyStatus.Postponed;
            }
        }

        /// <summary>
        /// Returns true only when a positive RecoverablePeriod is configured and more than that
        /// time has passed since the given Unix-second timestamp; a zero or negative period
        /// disables expiry. Example: with a period of 60 minutes and a start 3601 seconds ago,
        /// 01:00:01 &gt; 01:00:00, so the recovery has expired.
        /// </summary>
        private bool RecoveryExpired(long creationTimestamp)
        {
            return _paymentsSettings.RecoverablePeriod.TotalMinutes > 0 &&
                   TimeSpan.FromSeconds(Time.UnixTimestamp - creationTimestamp) > _paymentsSettings.RecoverablePeriod;
        }
        
        /// <summary>
        /// Success emits succeeded and purchase_confirmation, Unrecoverable emits failed, and other
        /// statuses emit nothing.
        /// </summary>
        private void InstrumentPayment(IPayment<PaymentExtra> payment)
        {
            var extra = payment.Extra;
            
            switch (payment.VerifyStatus)
            {
                case VerifyStatus.Success:
                    _instrumentation.Instrument("succeeded", extra, payment);
                    _instrumentation.Instrument("purchase_confirmation", extra, payment);
                    break;
                
                case VerifyStatus.Unrecoverable:
                    _instrumentation.Instrument("failed", extra, payment);
                    break;
            }
        }
    }
}
