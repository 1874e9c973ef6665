/*
 * Purchase outcome that carries no match: the status from the base class, the points still missing
 * and the returned features, unlike the matched purchase model.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class InactivePvpArenaPurchaseModel : PvpArenaPurchaseModelBase
    {
        public readonly int MissingPoints;
        public readonly FeatureModel[] Features;

        public InactivePvpArenaPurchaseModel(PvpGameStatus status, int missingPoints, FeatureModel[] features) : base(status)
        {
            MissingPoints = missingPoints;
            Features = features;
        }
    }
}
