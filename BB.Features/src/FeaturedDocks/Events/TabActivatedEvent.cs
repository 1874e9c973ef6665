/*
 * Event carrying the id of the dock tab that was activated.
 */
using BB.Controllers;

namespace BB.Features.FeaturedDocks.Events
{
    public class TabActivatedEvent : IEvent
    {
        public TabActivatedEvent(int tabId)
        {
            TabId = tabId;
        }

        public int TabId { get; }
    }
}
