/*
 * Holds the feature model for buying a boost. The field is readonly, so the reference is fixed
 * after construction.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingBoostModel
    {
        public readonly FeatureModel BoostPurchaseFeature;

        public ThanksgivingBoostModel(FeatureModel boostPurchaseFeature)
        {
            BoostPurchaseFeature = boostPurchaseFeature;
        }
    }
}
