/*
 * Converted incentive reply: the returned features plus one delivery result per incentive.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.DeepLinks.Incentives.Models
{
    public class IncentiveModel
    {
        public FeatureModel[] Features;
        public DeliveredIncentiveModel[] IncentivesDeliveringResults;
    }
}
