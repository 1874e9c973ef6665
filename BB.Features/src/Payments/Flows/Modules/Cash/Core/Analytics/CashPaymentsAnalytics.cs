/*
 * Sends payment failure analytics events. Each report takes the issue's diagnostic info and adds
 * either the payment extra's diagnostics or the product's display cost and currency. It then wraps
 * the result in a generated event and posts it to the event stream.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Models;
using BB.Utils;
using EventStream;
using System.Collections.Generic;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Analytics
{
    internal class CashPaymentsAnalytics : ICashPaymentsAnalytics
    {
        private readonly IEventStream _eventStream;

        public CashPaymentsAnalytics(IEventStream eventStream)
        {
            _eventStream = eventStream;
        }
        
        public void ReportFailedPaymentVerification(PaymentIssue issue, PaymentExtra paymentExtra)
        {
            var paymentIssueDiagnostic = issue.GetDiagnosticInfo();
            var paymentExtraDiagnostic = paymentExtra.GetDiagnosticInfo();
            
            var paymentFailed = GeneratedEvents.PAYMENT_VERIFY_FAILED()
                .With(paymentIssueDiagnostic)
                .With(paymentExtraDiagnostic);
            
            // The send is not awaited, so the method returns without waiting for delivery.
            _eventStream.SendAsync(paymentFailed);
        }

        public void ReportFailedPayment(PaymentIssue issue, PaymentProduct product)
        {
            var paymentIssueDiagnostic = issue.GetDiagnosticInfo();
            // A separate dictionary lets the product fields join the issue diagnostics; Add throws
            // if product_cost or product_currency is already present after the merge.
            var paymentDiagnostics = new Dictionary<string, object>();
            paymentDiagnostics.Merge(paymentIssueDiagnostic);
            paymentDiagnostics.Add("product_cost", product.DisplayCost);
            paymentDiagnostics.Add("product_currency", product.DisplayCurrency);
            
            var paymentFailed = GeneratedEvents.PAYMENT_FAILED().With(paymentDiagnostics);
            
            _eventStream.SendAsync(paymentFailed);
        }
    }
}
