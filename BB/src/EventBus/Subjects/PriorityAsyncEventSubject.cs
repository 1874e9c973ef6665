/*
 * Notifies async handlers one at a time in list order, awaiting each before starting the next. The
 * order is set by Priority when a handler is inserted.
 */
using System;
using BB.EventBus.Handlers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;

namespace BB.EventBus.Subjects
{
    internal class PriorityAsyncEventSubject<TAsyncEvent> : IAsyncEventSubject where TAsyncEvent : IEventBusAsyncEvent
    {
        private readonly LinkedList<IAsyncEventHandler> _handlers = new LinkedList<IAsyncEventHandler>();

        public void AddHandler(IAsyncEventHandler handler)
        {
            _handlers.AddBeforeFirst(handler, (a, b) => a.Priority >= b.Priority);
        }

        public void RemoveHandler(IAsyncEventHandler handler)
        {
            _handlers.Remove(handler);
        }

        public async Task NotifyAsync(object e, CancellationToken token)
        {
            if (!(e is TAsyncEvent))
            {
                // Because this is inside an async method, the exception faults the returned task
                // instead of throwing at the call.
                throw new InvalidOperationException("Event argument has unexpected type " + e.GetType().FullName);
            }

            var clone = _handlers.ToList(_handlers.Count);
            foreach (var handler in clone)
            {
                // Cancellation is checked only between handlers and ends the call normally,
                // leaving later handlers unnotified. A handler that throws also stops the rest and
                // faults the task.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await handler.HandleAsync(e, token);
            }
        }
    }
}
