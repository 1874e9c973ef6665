/*
 * Reports payment failures to the event stream as analytics events. ReportFailedPayment runs only
 * when the failed-payments setting is on. It sends either the diagnostic or the plain info context
 * of the payment, with the product's cost and currency added. ReportFailedPaymentVerification
 * sends the verification error's context together with the payment extra's diagnostics, and no
 * setting gates it.
 */
using BB.Features.Payments.Cash.Common;
using BB.Features.Payments.Cash.Flow;
using BB.Features.Payments.Cash.Models.Payments;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using EventStream;

namespace BB.Features.Payments.Cash.Analytics
{
    internal class CashPaymentFlowAnalytics : ICashPaymentFlowAnalytics
    {
        private readonly ICashPaymentFlowSettings _settings;
        private readonly IEventStream _eventStream;

        public CashPaymentFlowAnalytics(
            ICashPaymentFlowSettings settings,
            IEventStream eventStream)
        {
            _settings = settings;
            _eventStream = eventStream;
        }

        public void ReportFailedPayment(PaymentModel paymentModel, ProductModel productModel)
        {
            if (!_settings.ReportFailedPaymentsEnabled)
            {
                return;
            }
            
            // The diagnostics setting only chooses which payment context is sent; it does not turn
            // reporting on by itself.
            var dictionary = _settings.SendPaymentsDiagnosticsInfoEnabled 
                ? paymentModel.GetDiagnosticContext() 
                : paymentModel.GetInfoContext();
            
            dictionary.Add("product_cost", productModel.Cost);
            dictionary.Add("product_currency", productModel.Currency);
            
            var @event = GeneratedEvents
                .PAYMENT_FAILED()
                .With(dictionary);

            // The returned task is not awaited, so this method returns without waiting for the
            // send to finish.
            _eventStream.SendAsync(@event);
        }

        public void ReportFailedPaymentVerification(PaymentsVerificationResult verificationResult, PaymentExtra paymentExtra)
        {
            var @event = GeneratedEvents
                .PAYMENT_VERIFY_FAILED()
                .With(verificationResult.GetDiagnosticContext())
                .With(paymentExtra.GetDiagnosticInfo());

            _eventStream.SendAsync(@event);
        }
    }
}
