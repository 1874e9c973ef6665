/*
 * Data-free cash error reason for a pending purchase, told apart only by type.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class PendingPurchaseErrorReason : CashPaymentErrorReason
    {
        public PendingPurchaseErrorReason()
        {
        }
    }
}
