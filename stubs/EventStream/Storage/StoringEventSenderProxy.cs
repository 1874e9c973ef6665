// Replaces the EventStream library's storing sender (stand-in written from the game's callers).
using System;
using System.Collections.Generic;
using EventStream.Abstractions;

namespace EventStream.Storage
{
    /// <summary>
    /// Keeps the events of a batch that failed and sends them again ahead of the next batch. At
    /// most MaxStoredEvents are kept; the oldest go first.
    /// </summary>
    public class StoringEventSenderProxy : IEventSender
    {
        public const int MaxStoredEvents = 1000;

        private readonly IEventSender _sender;
        private readonly object _syncRoot = new object();
        private readonly List<Event> _stored = new List<Event>();

        public StoringEventSenderProxy(IEventSender sender)
        {
            _sender = sender;
        }

        public void SendEvents(IList<Event> events, Action<bool> callback)
        {
            var batch = new List<Event>();
            lock (_syncRoot) {
                batch.AddRange(_stored);
                _stored.Clear();
            }

            batch.AddRange(events);
            _sender.SendEvents(batch, isSent =>
            {
                if (!isSent) {
                    lock (_syncRoot) {
                        _stored.InsertRange(0, batch);
                        if (_stored.Count > MaxStoredEvents) {
                            _stored.RemoveRange(0, _stored.Count - MaxStoredEvents);
                        }
                    }
                }

                callback(isSent);
            });
        }
    }
}
