/*
 * Reports cash payment status changes in two ways: as an analytics event built from the payment
 * extra, its ticket issues and the optional store payment, and, when a transaction id exists, as a
 * server call made through a retry strategy. Instrument does both on each call. Dispose cancels a
 * shared token source, after which Instrument returns at once and a pending server call is
 * cancelled without an error log. ResolveLogLevel maps the raw status to the level of the local
 * log line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using InAppPurchases;
using BB.Features.ErrorHandling;
using BB.Features.EventStream;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues;
using BB.Features.Payments.Models;
using EventStream;

namespace BB.Features.Payments.Flows.Modules.Cash.Core
{
    public class CashPaymentsInstrumentation : ICashPaymentsInstrumentation, IDisposable
    {
        private static readonly XLog.Logger Log = PaymentsFeature.GetLogger(nameof(CashPaymentsInstrumentation));
        private readonly IAppServerCashApi _appServerCashApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilder;
        private readonly IEventStream _eventStream;
        /// <summary>
        /// Shared by every Instrument call and cancelled only by Dispose; it is both the early-exit
        /// flag and the token passed to the server call.
        /// </summary>
        private readonly CancellationTokenSource _cancellation;
        
        public CashPaymentsInstrumentation(
            IAppServerCashApi appServerCashApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilder,
            IEventStream eventStream)
        {
            _appServerCashApi = appServerCashApi;
            _executionStrategyBuilder = executionStrategyBuilder;
            _eventStream = eventStream;
            _cancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Expects non-null status and extra, since both are dereferenced; payment may be null, and
        /// then every payment and purchase field of the event is null.
        /// </summary>
        public async void Instrument(string status, PaymentExtra extra, IPayment<PaymentExtra> payment)
        {
            if (_cancellation.IsCancellationRequested)
            {
                return;
            }
            
            var ticket = extra.PaymentTicketBuilder.Build();
            // The first issue of any kind supplies the diagnostic fields, while only the first
            // RedeemServerIssue supplies the numeric error code and the server description; these
            // can be two different issues.
            var paymentIssue = ticket.Issues.FirstOrDefault();
            var serverIssue = ticket.Issues.OfType<RedeemServerIssue>().FirstOrDefault();
            var purchase = payment?.Purchase;
            var featuredFields = new FeaturedSystemValuesHolder(extra.GetExtraFields());
            
            var eventData = GeneratedEvents
                .PAYMENT_INSTRUMENTATION(
                    serverIssue?.ErrorCode ?? 0,
                    extra.TransactionId.ToString(),
                    status.ToUpper(),
                    extra.ProductSku,
                    extra.ProductId,
                    featuredFields.FeatureId.ToString(),
                    featuredFields.FeatureComponentId.ToString(),
                    extra.Cost,
                    payment?.VerifyStatus.ToString(),
                    payment?.Error.ToString(),
                    payment?.ErrorDescription,
                    payment?.Warning.ToString(),
                    payment?.WarningDescription,
                    purchase?.Status.ToString(),
                    purchase?.Error.ToString(),
                    purchase?.ErrorDescription
                );

            // Each purchase value is added under its key with a purchase_ prefix, so a key k
            // becomes purchase_k, with an extra escape added to its quotes.
            if (purchase != null)
            {
                eventData = eventData
                    .With(
                        purchase
                            .GetValues()
                            .Select(kv => new KeyValuePair<string, object>(
                                $"purchase_{kv.Key}",
                                kv.Value.AddExtraEscapeToQuotes()))
                    );
            }

            if (paymentIssue != null)
            {
                eventData = eventData.With(paymentIssue.GetDiagnosticInfo());
            }
            
            // The event is sent without waiting, before the transaction id check, so a payment
            // without one still produces an event but no log line or server call.
            _eventStream.SendAsync(eventData);
            
            if (!extra.HasTransactionId)
            {
                Log.Debug("Skip instrumentation for transaction without transactionId.");
                return;
            }
            
            // Uses the raw status, so the lookup in ResolveLogLevel is case-sensitive even though
            // the logged text is upper-cased.
            var level = ResolveLogLevel(status);
            var message = $"ProductId = {extra.ProductId}, Payment status = {status.ToUpper()}, Ref_id = {extra.RefId}, ProductSku = {extra.ProductSku}, PurchaseGUID = {extra.PurchaseGuid}, Scene = {extra.Scene}";
            Log.Log(level, message);

            // A new strategy is built for each call with two handlers, both tagged 6608 and
            // carrying the log message: one for ApiResponseException with ErrorCode 500, and one
            // for what the builder treats as recoverable; each handler's action is an already
            // completed task.
            var strategy = _executionStrategyBuilder()
                .ExecuteIf<ApiResponseException>(
                    errorCode: 6608,
                    funcOfTask: (_) => Task.CompletedTask,
                    predicate: (e) =>
                    {
                        // Do not retry if server internal error
                        return e.ErrorCode == 500L;
                    },
                    message: message
                )
                .ExecuteIfRecoverableException(
                    errorCode: 6608,
                    funcOfTask: (_) => Task.CompletedTask,
                    message: message
                )
                .Build();

            // A description is sent only when a redeem server issue exists; for example, code 404
            // gives "Redeem error code: 404", and otherwise null is sent.
            string description = null;
            if (serverIssue != null)
            {
                description = $"Redeem error code: {serverIssue.ErrorCode}";
            }

            var result = await strategy.ExecuteAsync(() => _appServerCashApi.SendEventAsync(extra.TransactionId, status, description), _cancellation.Token);
            // A cancelled result is logged as a failed instrumentation only when Dispose has not
            // cancelled the token, so shutdown stays silent.
            if (result.IsCancelled && !_cancellation.IsCancellationRequested)
            {
                Log.Error($"Payment/INSTRUMENT_TRANSACTION_FAILED: ProductName = {extra.ProductSku}, Status = {status.ToUpper()}");
            }
        }
        
        public void Dispose()
        {
            // After this, later Instrument calls return at once and a pending server call sees a
            // cancelled token.
            _cancellation.Cancel();
        }
        
        /// <summary>
        /// Exact, case-sensitive match on lowercase statuses: failed gives Error, timeout gives
        /// Warning, and FAILED or any unknown status falls back to Info.
        /// </summary>
        private static XLog.LogLevel ResolveLogLevel(string status) =>
            status switch
            {
                "canceled" => XLog.LogLevel.Debug,
                "failed" => XLog.LogLevel.Error,
                "timeout" => XLog.LogLevel.Warning,
                "unavailable" => XLog.LogLevel.Warning,
                "redemption_failed" => XLog.LogLevel.Error,
                _ => XLog.LogLevel.Info,
            };
    }
}
