/*
 * Event filter with one shared Default instance. Move and wheel events go straight to the listener
 * through Accept and are answered with true; any other event returns false untouched.
 */
using Monosyne.Events;
using Monosyne.Events.Filters;

namespace BB.Features.HiddenObjects.Common.Utils
{
    public class BlockScrollEventFilter : AbstractEventFilter
    {
        public static readonly BlockScrollEventFilter Default = new BlockScrollEventFilter();

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if (e is MoveEvent || e is WheelEvent)
            {
                e.Accept(listener);
                return true;
            }

            return false;
        }
    }
}
