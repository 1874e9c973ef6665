/*
 * Stateless event; its constructor is private, so the shared Default instance is the only one.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    public class ApparatusActivatedEvent : IEvent
    {
        public static readonly ApparatusActivatedEvent Default = new ApparatusActivatedEvent();

        private ApparatusActivatedEvent()
        {
        }
    }
}
