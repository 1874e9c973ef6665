/*
 * Reports each payment-flow status step to the event stream and, for payments that already have a
 * transaction id, to the server through an execution strategy. Instrument is async void, so
 * callers fire it and move on; it logs each step at a level chosen by ResolveLogLevel. A shared
 * cancellation source ties calls to the instance's lifetime: once Dispose cancels it, new calls
 * return at once and in-flight server sends see their token cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using XLog;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.EventStream;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using PaymentExtra = BB.Features.Payments.Flows.Modules.Cash.Core.Models.PaymentExtra;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Flow
{
    public class PaymentFlowInstrumentation : IPaymentFlowInstrumentation, IDisposable
    {
        private static readonly Logger Log = PaymentsFeature.GetLogger("PaymentFlowInstrumentation");
        private readonly IAppServerCashApi _paymentFlowApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilder;
        private readonly IErrorHandler _errorHandler;
        private readonly global::EventStream.IEventStream _eventStream;
        /// <summary>
        /// Cancelled only by Dispose. Its state gates new Instrument calls, and its token is passed
        /// to each server send.
        /// </summary>
        private readonly CancellationTokenSource _cancellation;

        public PaymentFlowInstrumentation(
            IAppServerCashApi paymentFlowApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilder,
            IErrorHandler errorHandler,
            global::EventStream.IEventStream eventStream)
        {
            _paymentFlowApi = paymentFlowApi;
            _executionStrategyBuilder = executionStrategyBuilder;
            _errorHandler = errorHandler;
            _eventStream = eventStream;
            _cancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Because the method is async void, the caller cannot await it or observe the server send.
        /// The payment may be null, in which case its fields and the purchase fields are passed to
        /// the event as null.
        /// </summary>
        public async void Instrument(string status, PaymentExtra extra, IPayment<PaymentExtra> payment)
        {
            if (_cancellation.IsCancellationRequested)
                return;

            var purchase = payment?.Purchase;

            var featuredValuesHolder = new FeaturedSystemValuesHolder(extra.GetExtraFields());

            var eventStream = GeneratedEvents.PAYMENT_INSTRUMENTATION(
                extra.TransientOld.ErrorCode,
                extra.TransactionId.ToString(),
                status.ToUpper(),
                extra.ProductSku,
                extra.ProductId,
                featuredValuesHolder.FeatureId.ToString(),
                featuredValuesHolder.FeatureComponentId.ToString(),
                extra.Cost,
                payment?.VerifyStatus.ToString(),
                payment?.Error.ToString(),
                payment?.ErrorDescription,
                payment?.Warning.ToString(),
                payment?.WarningDescription,
                purchase?.Status.ToString(),
                purchase?.Error.ToString(),
                purchase?.ErrorDescription);

            // Each purchase value is added as an extra field whose name gets a purchase_ prefix
            // and whose quotes get an extra escape.
            if (purchase != null)
            eventStream = eventStream.With(purchase.GetValues().Select(kv =>
                new KeyValuePair<string, object>("purchase_" + kv.Key, kv.Value.AddExtraEscapeToQuotes())));

            // The event-stream send is not awaited and happens for every status, including
            // payments without a transaction id, which stop just below before any logging or
            // server call.
            _eventStream.SendAsync(eventStream);

            if (!extra.HasTransactionId)
            {
                Log.Debug("Skip instrumentation for transaction without transactionId.");
                return;
            }

            var logLevel = ResolveLogLevel(status);
            var logMessage = $"ProductId = {extra.ProductId}, Payment status = {status.ToUpper()}, Ref_id = {extra.RefId}, ProductSku = {extra.ProductSku}, PurchaseGUID = {extra.PurchaseGuid}, Scene = {extra.Scene}";
            Log.Log(logLevel, logMessage);

            // The strategy is given a completed-task handler for an ApiResponseException with
            // error code 500 and another for recoverable exceptions, both carrying the log
            // message.
            const int level = 6608;
            var executionStrategy = _executionStrategyBuilder()
                .ExecuteIf<global::ApiCommunication.Exceptions.ApiResponseException>(level, _ => Core.Utils.TaskUtils.CompletedTask, api => api.ErrorCode == 500, logMessage)
                .ExecuteIfRecoverableException(level, _ => Core.Utils.TaskUtils.CompletedTask, logMessage)
                .Build();

            string description = null;

            // A redeem error code stored by OldPaymentVerifier is sent as the event description;
            // without one the description stays null.
            if (extra.TransientOld.HasErrorCode)
            {
                description = $"Redeem error code: {extra.TransientOld.ErrorCode}";
            }

            var executionResult = await executionStrategy.ExecuteAsync(() => _paymentFlowApi.SendEventAsync(extra.TransactionId, status, description), _cancellation.Token);

            // A cancelled result is logged as a failed instrumentation only while this instance is
            // not disposed, so sends cut short by Dispose stay silent.
            if (executionResult.IsCancelled && !_cancellation.IsCancellationRequested)
            {
                Log.Error("Payment/INSTRUMENT_TRANSACTION_FAILED: " + $"ProductName = {extra.ProductSku}, Status = {status.ToUpper()}");
            }
        }

        /// <summary>
        /// After this, every new Instrument call returns before doing any work.
        /// </summary>
        public void Dispose()
        {
            _cancellation.Cancel();
        }

        /// <summary>
        /// Only the listed statuses change the level; every other status, such as StatusSucceeded
        /// or StatusRedemptionAttempt, logs at INFO.
        /// </summary>
        private static LogLevel ResolveLogLevel(string status)
        {
            switch (status)
            {
                case IPaymentFlowInstrumentation.StatusCanceled:
                    return LogLevel.TRACE;
                case IPaymentFlowInstrumentation.StatusUnavailable:
                case IPaymentFlowInstrumentation.StatusTimeout:
                    return LogLevel.WARN;
                case IPaymentFlowInstrumentation.StatusFailed:
                case IPaymentFlowInstrumentation.StatusRedemptionFailed:
                    return LogLevel.ERROR;
                default:
                    return LogLevel.INFO;
            }
        }
    }
}
