/*
 * Turns a press and release on a button node into one callback. A touch accepts the event and arms
 * the filter, and a cancel disarms it. A release while armed fires the callback once and returns
 * true.
 */
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3.Widgets;

namespace BB.UI
{
    public class ClickEventFilter : AbstractEventFilter
    {
        private readonly AbstractButtonNode _buttonNode;
        private readonly System.Action _callback;
        private bool _checked;

        public ClickEventFilter(AbstractButtonNode buttonNode, System.Action callback)
        {
            _buttonNode = buttonNode;
            _callback = callback;
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            switch (e)
            {
                case TouchEvent _:
                    e.Accept();
                    _checked = true;
                    break;
                case CancelTouchEvent _:
                    _checked = false;
                    break;
                case MoveEvent moveEvent:
                    // Each move re-checks the touch point against the button, so leaving disarms
                    // the click and coming back inside re-arms it.
                    _checked = _buttonNode.IsInPoint(moveEvent.MoveTouch.Location);
                    break;
                case UpEvent _ when _checked:
                    e.Accept();
                    _checked = false;
                    _callback();
                    return true;
            }

            return false;
        }
    }
}
