/*
 * A side panel event that exists only as Default, because its constructor is private.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class ShowMenuButtonEvent : ISidePanelEvent
    {
        private ShowMenuButtonEvent()
        {
        }

        public static readonly ShowMenuButtonEvent Default = new ShowMenuButtonEvent();
    }
}
