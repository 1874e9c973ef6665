/*
 * Holds the synchronous handlers for one event type in a linked list placed by Priority. On Notify
 * it checks the argument type, then calls each handler in list order.
 */
using BB.EventBus.Handlers;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.EventBus.Subjects
{
    public class EventSubject<TEvent> : IEventSubject where TEvent : IEventBusEvent
    {
        private readonly LinkedList<IEventHandler> _handlers = new LinkedList<IEventHandler>();

        public virtual void AddHandler(IEventHandler handler)
        {
            _handlers.AddBeforeFirst(handler, (a, b) => a.Priority >= b.Priority);
        }

        public void RemoveHandler(IEventHandler handler)
        {
            // Removes only the first occurrence, so a handler added twice stays once, and a
            // handler that is not present is ignored.
            _handlers.Remove(handler);
        }

        public virtual void Notify(object e)
        {
            if (!(e is TEvent))
            {
                throw new InvalidOperationException("Event argument has unexpected type " + e.GetType().FullName);
            }

            // Enumerating the LinkedList directly would throw if a handler subscribed or
            // unsubscribed during Notify, so the loop walks the ToList result.
            foreach (var h in _handlers.ToList(_handlers.Count))
            {
                h.Handle(e);
            }
        }
    }
}
