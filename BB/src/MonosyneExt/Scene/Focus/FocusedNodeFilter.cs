/*
 * Accepts, and so consumes, pointer events outside an IFocus area: wheel events always, and other
 * pointer events when focus is off or the touch lies outside it; non-pointer events are left
 * alone.
 */
using Monosyne;
using Monosyne.Events;
using Monosyne.Events.Filters;

namespace BB.MonosyneExt.Scene.Focus
{
    public class FocusedNodeFilter : AbstractEventFilter
    {
        private readonly IFocus _focus;

        public FocusedNodeFilter(IFocus focus)
        {
            _focus = focus;
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if(e is AbstractPointerEvent pointerEvent)
            {
                if (e is WheelEvent || !_focus.IsFocused() || !_focus.IsInFocus(pointerEvent.Touch.Location))
                {
                    e.Accept();
                }
            }
            return true;
        }
    }
}
