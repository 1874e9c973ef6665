/*
 * Stateless event; the private constructor makes Default the single shared instance used for
 * dispatch.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    public class ApparatusDeactivatedEvent : IEvent
    {
        public static readonly ApparatusDeactivatedEvent Default = new ApparatusDeactivatedEvent();

        private ApparatusDeactivatedEvent()
        {
        }
    }
}
