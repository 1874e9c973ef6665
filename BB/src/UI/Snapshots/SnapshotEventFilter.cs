/*
 * Event filter that marks every event it receives as accepted and returns true, whatever the
 * listener.
 */
using Monosyne.Events;
using Monosyne.Events.Filters;

namespace BB.UI.Snapshots
{
    public class SnapshotEventFilter : AbstractEventFilter
    {
        public override bool FilterEvent(IEventListener listener, Event e)
        {
            e.Accept();
            return true;
        }
    }
}
