/*
 * Wraps the booster feature models; the constructor stores the given array reference without
 * checking it.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.Common
{
    public class DiceBoostersModel
    {
        public readonly FeatureModel[] Features;
        
        public DiceBoostersModel(FeatureModel[] features)
        {
            this.Features = features;
        }
    }
}
