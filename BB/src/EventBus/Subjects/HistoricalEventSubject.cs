/*
 * Subject that replays past events. Every event raised is kept for the subject's lifetime, and
 * each new handler first receives all of them in raise order.
 */
using System.Collections.Generic;
using BB.EventBus.Handlers;

namespace BB.EventBus.Subjects
{
    public class HistoricalEventSubject<TEvent> : EventSubject<TEvent> where TEvent : IEventBusEvent
    {
        private readonly IList<TEvent> _values = new List<TEvent>();

        public override void AddHandler(IEventHandler handler)
        {
            base.AddHandler(handler);

            foreach (var e in _values)
            {
                handler.Handle(e);
            }
        }

        public override void Notify(object e)
        {
            base.Notify(e);

            // The event is recorded only after base.Notify succeeds. An event of the wrong type,
            // or one whose handler throws, is therefore never replayed.
            _values.Add((TEvent)e);
        }
    }
}
