/*
 * A data-free side panel event; each send may use a new instance.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class OpenSlotsFromBingoGameEvent : ISidePanelEvent
    {
    }
}
