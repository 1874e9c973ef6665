/*
 * Result payload for a failed purchase: the market model and an array of feature models, both
 * stored as given.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Market.Common.Models
{
    internal class MarketFailedPurchaseModel
    {
        public readonly MarketModel Market;
        public readonly FeatureModel[] Features;

        public MarketFailedPurchaseModel(MarketModel market, FeatureModel[] features)
        {
            Market = market;
            Features = features;
        }
    }
}
