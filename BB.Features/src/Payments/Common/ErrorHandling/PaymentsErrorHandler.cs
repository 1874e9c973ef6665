/*
 * Turns payment failures into reports for the shared error handler. Service initialization failure
 * gets a fixed-code report. Each payment issue gets a report carrying its own code, exception and
 * a payments error context. Server exceptions are replayed through a network execution strategy
 * configured with connection-lost and recoverable-error popup steps.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Common.ErrorHandling
{
    internal class PaymentsErrorHandler : IPaymentsErrorHandler
    {
        private readonly IErrorHandler _errorHandler;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        public PaymentsErrorHandler(
            IErrorHandler errorHandler,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _errorHandler = errorHandler;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
        }

        public void ReportServiceUnavailableError()
        {
            string message = "Payment service initialization failed. Payments will be unavailable.";
            // Uses fixed code 6631 with no exception attached.
            ReportableError reportableError = new ReportableError(6631, message, null);
            _errorHandler.Handle(reportableError);
        }

        public void ReportPaymentIssue(PaymentIssue issue)
        {
            PaymentsErrorContext paymentsErrorContext = new PaymentsErrorContext(issue);
            string message = $"Payment failed with error '{issue.RootCause}'.";
            // The issue's own error code and exception are passed through; the context object lets
            // the handler see the whole issue.
            var reportableError = new ReportableError(issue.ErrorCode, message, issue.Exception)
            {
                ErrorContext = paymentsErrorContext
            };

            _errorHandler.Handle(reportableError);
        }

        public Task HandleServerErrorAsync(
            Exception exception,
            int errorCode,
            IViewContext viewContext,
            CancellationToken token)
        {
            // A fresh builder per call, from the injected factory. It is set up with the
            // connection-lost popup step first and the recoverable-error popup step second, both
            // bound to the given view context and token.
            var executionStrategyBuilder = _executionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(errorCode, viewContext, token);
            // Rethrows the stored exception when the strategy executes it, so the popup steps see
            // it as the failure of the wrapped call. ExceptionDispatchInfo keeps its original
            // stack trace.
            Task ExecuteFunc()
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
                // Never reached after Throw, but the local function needs a return to compile as
                // Task-returning.
                return Task.CompletedTask;
            }

            return executionStrategyBuilder
                .Build()
                .ExecuteAsync(ExecuteFunc, token);
        }
    }
}
