/*
 * Consumes every pointer event except those that land on a widget of a clickable exclusion, so
 * input passes only to those widgets.
 */
using System.Collections.Generic;
using System.Linq;
using Monosyne;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Scene.Renderers
{
    public class DedicatedEventsFilter : AbstractEventFilter
    {
        public readonly List<IWidgetsExclusion> Exclusions;


        public DedicatedEventsFilter()
        {
            Exclusions = new List<IWidgetsExclusion>();
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if (e is AbstractPointerEvent pointerEvent)
            {
                // True when no clickable exclusion contains the touch point; an empty list also
                // makes it true, so every pointer event is accepted.
                var mustAccepted = Exclusions
                    .All(n => !n.IsClickable
                              || n.Widgets.All(w => !w.IsInPoint(pointerEvent.Touch.Location)));

                if (mustAccepted)
                {
                    e.Accept();
                }
            }

            return true;
        }
    }
}
