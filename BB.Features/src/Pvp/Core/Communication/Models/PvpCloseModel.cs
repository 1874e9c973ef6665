/*
 * Domain result of closing, holding only the features from the close response.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpCloseModel
    {
        public readonly FeatureModel[] Features;

        public PvpCloseModel(FeatureModel[] features)
        {
            Features = features;
        }
    }
}
