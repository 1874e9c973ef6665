/*
 * Parameterless event. Its private constructor makes Default the only instance that can exist.
 */
using BB.Controllers;

namespace BB.Features.FeaturedDocks.Events
{
    public class HideFeaturedDockEvent : IEvent
    {
        private HideFeaturedDockEvent() { }

        public static readonly HideFeaturedDockEvent Default = new HideFeaturedDockEvent();
    }
}
