/*
 * Cash error reason with no data; only its type sets it apart from other reasons.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class PendingPurchaseAutoRefundableErrorReason : CashPaymentErrorReason
    {
        public PendingPurchaseAutoRefundableErrorReason()
        {
        }
    }
}
