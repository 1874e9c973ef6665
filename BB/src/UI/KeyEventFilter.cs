/*
 * Runs a callback for key events that match the predicate, accepts the event and returns true.
 * Every other event, key or not, passes through with false.
 */
using System;
using Monosyne.Events;
using Monosyne.Events.Filters;

namespace BB.UI
{
    public class KeyEventFilter : AbstractEventFilter
    {
        private readonly Predicate<KeyEvent> _predicate;
        private readonly System.Action _callback;

        public KeyEventFilter(Predicate<KeyEvent> predicate, System.Action callback)
        {
            _predicate = predicate;
            _callback = callback;
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if (e is KeyEvent keyEvent && _predicate(keyEvent))
            {
                e.Accept();
                _callback();
                return true;
            }

            return false;
        }
    }
}
