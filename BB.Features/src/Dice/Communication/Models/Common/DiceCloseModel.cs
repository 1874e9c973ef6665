/*
 * Wraps the close feature models; the constructor stores the given array reference without
 * checking it.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.Common
{
    public class DiceCloseModel
    {
        public readonly FeatureModel[] Features;
        
        public DiceCloseModel(FeatureModel[] features)
        {
            this.Features = features;
        }
    }
}
