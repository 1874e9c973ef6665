/*
 * Event carrying the id of the tab for which the expanded featured dock was shown.
 */
using BB.Controllers;

namespace BB.Features.FeaturedDocks.Events
{
    public class ExpandedFeaturedDockShownEvent : IEvent
    {
        public ExpandedFeaturedDockShownEvent(int tabId)
        {
            TabId = tabId;
        }

        public int TabId { get; }
    }
}
