/*
 * A side panel event whose private constructor leaves the shared Default as its only instance.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class CloseMenuPanelEvent : ISidePanelEvent
    {
        private CloseMenuPanelEvent()
        {
        }

        public static readonly CloseMenuPanelEvent Default = new CloseMenuPanelEvent();
    }
}
