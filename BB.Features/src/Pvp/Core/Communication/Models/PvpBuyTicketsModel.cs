/*
 * Domain result of buying tickets, holding only the features from the response.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpBuyTicketsModel
    {
        public readonly FeatureModel[] Features;

        public PvpBuyTicketsModel(FeatureModel[] features)
        {
            Features = features;
        }
    }
}
