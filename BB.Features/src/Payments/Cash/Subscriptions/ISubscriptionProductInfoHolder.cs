/*
 * Holds subscription product info looked up by product id. Set swaps in a whole new dictionary
 * built from the given list, so earlier entries that are not in the list disappear.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Payments.Cash.Subscriptions
{
    public class SubscriptionProductInfo
    {
        public readonly string ProductId;
        public readonly TimeSpan Period;

        public SubscriptionProductInfo(string productId, TimeSpan period)
        {
            ProductId = productId;
            Period = period;
        }
    }

    internal interface ISubscriptionProductInfoHolder
    {
        bool TryGet(string productId, out SubscriptionProductInfo productInfo);
        void Set(IReadOnlyList<SubscriptionProductInfo> subscriptions);
    }

    internal class SubscriptionProductInfoHolder : ISubscriptionProductInfoHolder
    {
        private Dictionary<string, SubscriptionProductInfo> _subscriptionProductInfos = new Dictionary<string, SubscriptionProductInfo>();

        public bool TryGet(string productId, out SubscriptionProductInfo productInfo)
        {
            // Returns false and a null productInfo for any id absent from the last Set.
            return _subscriptionProductInfos.TryGetValue(productId, out productInfo);
        }

        public void Set(IReadOnlyList<SubscriptionProductInfo> subscriptions)
        {
            // ToDictionary throws on a null or duplicate ProductId, and the field is replaced only
            // after the new dictionary is fully built.
            _subscriptionProductInfos = subscriptions.ToDictionary(k=>k.ProductId, v => v);
        }
    }
}
