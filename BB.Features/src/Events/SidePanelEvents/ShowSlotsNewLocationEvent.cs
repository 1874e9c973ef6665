/*
 * A data-free side panel event that callers construct directly when needed.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class ShowSlotsNewLocationEvent : ISidePanelEvent
    {
    }
}
