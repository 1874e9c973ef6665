/*
 * An event carrying feature models, stored by reference exactly as they were passed to the
 * constructor.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.SaveUpGame.Common
{
    internal class SaveUpRequestCloseEvent : IEvent
    {
        public readonly FeatureModel[] Features;

        public SaveUpRequestCloseEvent(FeatureModel[] features)
        {
            Features = features;
        }
    }
}
