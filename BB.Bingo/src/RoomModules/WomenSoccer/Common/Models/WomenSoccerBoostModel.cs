/*
 * Wraps the feature model used for the boost purchase; the reference is fixed at construction and
 * stored as given, even if it is null.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerBoostModel
    {
        // ReSharper disable once UnassignedGetOnlyAutoProperty
        public readonly FeatureModel BoostPurchaseFeature;

        public WomenSoccerBoostModel(FeatureModel boostPurchaseFeature)
        {
            BoostPurchaseFeature = boostPurchaseFeature;
        }
    }
}
