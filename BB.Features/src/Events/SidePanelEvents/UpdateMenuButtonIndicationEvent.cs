/*
 * A side panel event without data; its private constructor leaves the static Default as its sole
 * instance.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class UpdateMenuButtonIndicationEvent : ISidePanelEvent
    {
        private UpdateMenuButtonIndicationEvent()
        {
        }

        public static readonly UpdateMenuButtonIndicationEvent Default = new UpdateMenuButtonIndicationEvent();
    }
}
