/*
 * Data-free cash error reason for a subscription owned by another user.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class SubscriptionBelongsToAnotherUserErrorReason : CashPaymentErrorReason
    {
        public SubscriptionBelongsToAnotherUserErrorReason()
        {
        }
    }
}
