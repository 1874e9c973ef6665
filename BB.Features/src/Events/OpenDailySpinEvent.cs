/*
 * A data-free subclass of ReturnToMapEvent, which that class's protected constructor makes
 * possible.
 */
using BB.Features.Events.SidePanelEvents;

namespace BB.Features.Events
{
    public class OpenDailySpinEvent : ReturnToMapEvent
    {
    }
}
