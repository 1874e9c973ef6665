using BB.EventBus.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.EventBus.Subjects
{
    /// <summary>
    /// Starts all handlers at once and ignores priority; the returned task faults if any handler
    /// fails.
    /// </summary>
    public class ParallelAsyncEventSubject<TAsyncEvent> : IAsyncEventSubject where TAsyncEvent : IEventBusAsyncEvent
    {
        private readonly List<IAsyncEventHandler> _handlers = new List<IAsyncEventHandler>();

        public void AddHandler(IAsyncEventHandler handler)
        {
            _handlers.Add(handler);
        }

        public void RemoveHandler(IAsyncEventHandler handler)
        {
            _handlers.Remove(handler);
        }

        public Task NotifyAsync(object e, CancellationToken token)
        {
            if (!(e is TAsyncEvent))
            {
                throw new InvalidOperationException("Event argument has unexpected type " + e.GetType().FullName);
            }

            // A snapshot of the handlers is taken first, so changes made by handlers while
            // being notified do not affect this call.
            return Task.WhenAll(_handlers.ToArray().Select(h => h.HandleAsync(e, token)));
        }
    }
}
