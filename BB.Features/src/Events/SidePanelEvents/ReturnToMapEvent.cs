/*
 * A side panel event with a shared Default instance; its protected constructor lets subclasses
 * extend it.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class ReturnToMapEvent : ISidePanelEvent
    {
        protected ReturnToMapEvent()
        {
        }

        public static readonly ReturnToMapEvent Default = new ReturnToMapEvent();
    }
}
