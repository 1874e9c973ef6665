/*
 * Response shapes for subscription details; each entry has a product id and a period in seconds.
 */
namespace BB.Features.Payments.Cash.Subscriptions.Communication
{
    public class SubscriptionProductsInfoResponse
    {
        public SubscriptionProductInfoDto[] subscriptionProductsDetails;
    }

    public class SubscriptionProductInfoDto
    {
        public string productId;
        public long periodSec;
    }
}
