/*
 * Initializes the platform payment service and turns the outcome into an operation result. It logs
 * the outcome and reports an unavailable service when payments cannot be made.
 */
using System.Threading;
using System.Threading.Tasks;
using XLog;
using BB.Features.Payments.Common.ErrorHandling;
using Core;
using InAppPurchases;

namespace BB.Features.Payments.Sdk
{
    internal class InAppPurchasesSdk : IInAppPurchasesSdk
    {   
        private static readonly Logger Log = PaymentsFeature.GetLogger(nameof(InAppPurchasesSdk));

        
        private readonly IPaymentService _paymentService;
        private readonly IPaymentsErrorHandler _paymentsErrorHandler;

        public InAppPurchasesSdk(
            IPaymentService paymentService,
            IPaymentsErrorHandler paymentsErrorHandler)
        {
            _paymentService = paymentService;
            _paymentsErrorHandler = paymentsErrorHandler;
        }

        public async Task<IOperationResult> InitializeAsync(CancellationToken token)
        {
            // The service's Initialize takes no token, so cancellation is checked only after it
            // returns, and a cancelled token takes precedence over the initialization result.
            bool isInitialized = await _paymentService.Initialize();
            if (token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }
            
            var canMakePayments = _paymentService.CanMakePayments;
            Log.Info($"Payments service initialization finished with result: {isInitialized}. (canMakePayments={canMakePayments})");

            // The two values are expected to agree; a mismatch is only logged, and the flow goes
            // on.
            if (isInitialized != canMakePayments)
            {
                Log.Error($"Developer error. Payment initialization has unexpected behaviour. (canMakePayments={canMakePayments}, paymentServiceInitialized={isInitialized})");
            }

            if (!canMakePayments)
            {
                _paymentsErrorHandler.ReportServiceUnavailableError();
            }

            // A failed initialization is returned as Cancelled, not as an error. For example, a
            // service that initialized but cannot make payments logs the mismatch, reports the
            // unavailable service and still returns Completed.
            return isInitialized
                ? OperationResult.Completed
                : OperationResult.Cancelled;
        }
        
    }
}
