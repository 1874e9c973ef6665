/*
 * Declares analytics for the cash payment flow: one call reports a failed payment with its
 * product, and another reports a failed verification with its payment extra.
 */
using BB.Features.Payments.Cash.Flow;
using BB.Features.Payments.Cash.Models.Payments;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash.Analytics
{
    public interface ICashPaymentFlowAnalytics
    {
        void ReportFailedPayment(PaymentModel paymentModel, ProductModel productModel);
        void ReportFailedPaymentVerification(PaymentsVerificationResult verificationResult, PaymentExtra paymentExtra);
    }
}
