/*
 * Event that carries an array of feature models, stored as passed with no copy or null check.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Coloring.Common.Event
{
    internal class ColoringRequestCloseEvent : IEvent
    {
        public readonly FeatureModel[] Features;

        public ColoringRequestCloseEvent(FeatureModel[] features)
        {
            Features = features;
        }
    }
}
