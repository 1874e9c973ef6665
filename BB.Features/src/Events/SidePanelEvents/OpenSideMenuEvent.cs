/*
 * A data-free side panel event with a public default constructor.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class OpenSideMenuEvent : ISidePanelEvent
    {
    }
}
