/*
 * A data-free side panel event; its private constructor limits it to the single Default instance.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class HideMenuButtonEvent : ISidePanelEvent
    {
        private HideMenuButtonEvent()
        {
        }

        public static readonly HideMenuButtonEvent Default = new HideMenuButtonEvent();
    }
}
