/*
 * Parameterless event. The private constructor leaves the shared Default field as the only
 * instance that can exist.
 */
using BB.Controllers;

namespace BB.Features.FeaturedDocks.Events
{
    public class ExpandedFeaturedDockHidingEvent : IEvent
    {
        private ExpandedFeaturedDockHidingEvent(){}

        public static readonly ExpandedFeaturedDockHidingEvent Default = new ExpandedFeaturedDockHidingEvent();
    }
}
