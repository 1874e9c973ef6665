// Replaces the EventStream library's buffering dispatcher (stand-in written from the game's callers).
using System.Collections.Generic;
using EventStream.Abstractions;

namespace EventStream.Dispatchers
{
    /// <summary>
    /// Queues events and hands them to the sender as one batch when the queue reaches the batch
    /// size or on Flush, which empties the queue.
    /// </summary>
    public class BufferingEventDispatcher : IEventDispatcher
    {
        public const int BatchSize = 20;

        private readonly IEventSender _sender;
        private readonly object _syncRoot = new object();
        private List<Event> _queue = new List<Event>();

        public BufferingEventDispatcher(IEventSender sender)
        {
            _sender = sender;
        }

        public void Dispatch(Event @event)
        {
            bool isFull;
            lock (_syncRoot) {
                _queue.Add(@event);
                isFull = _queue.Count >= BatchSize;
            }

            if (isFull) {
                Flush();
            }
        }

        public void Flush()
        {
            List<Event> batch;
            lock (_syncRoot) {
                if (_queue.Count == 0) {
                    return;
                }

                batch = _queue;
                _queue = new List<Event>();
            }

            _sender.SendEvents(batch, _ => { });
        }
    }
}
