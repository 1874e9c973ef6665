/*
 * Declares reporting a payment issue, either as a failed verification with its payment extra or as
 * a failed payment with its product.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Analytics
{
    public interface ICashPaymentsAnalytics
    {
        void ReportFailedPaymentVerification(PaymentIssue issue, PaymentExtra paymentExtra);
        void ReportFailedPayment(PaymentIssue issue, PaymentProduct product);
    }
}
