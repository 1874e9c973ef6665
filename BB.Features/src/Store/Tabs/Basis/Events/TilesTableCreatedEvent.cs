/*
 * Event with no payload that marks the creation of a tiles table.
 */
using BB.Controllers;

namespace BB.Features.Store.Tabs.Basis.Events
{
    internal class TilesTableCreatedEvent : IEvent
    {
        public TilesTableCreatedEvent()
        {
        }
    }
}
