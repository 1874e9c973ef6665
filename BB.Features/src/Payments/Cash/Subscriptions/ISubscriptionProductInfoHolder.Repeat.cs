/*
 * Holds subscription product info: Set stores a list, and TryGet looks up one entry by product id.
 */
using System.Collections.Generic;

namespace BB.Features.Payments.Cash.Subscriptions
{
    public interface ISubscriptionProductInfoHolder
    {
        bool TryGet(string productId, out SubscriptionProductInfo productInfo);
        void Set(IReadOnlyList<SubscriptionProductInfo> subscriptions);
    }
}
