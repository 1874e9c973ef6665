/*
 * Accepts events before the real event stream exists: until Initialize runs, SendAsync queues
 * events in a list. The first send after initialization replays the queue in order before the new
 * event. Every member takes the same lock, so sends, Flush, Initialize and Invalidate never
 * interleave. After Invalidate drops the stream, events are queued again until the next
 * Initialize.
 */
using System.Collections.Generic;
using EventStream;
using EventStream.Abstractions;
using EventStream.Configuration;

namespace BB.App.EventStreaming
{
    public class LateInitializeEventStreamProxy : IEventStream, IEventStreamLateInitializer
    {
        private IEventStream _instance;
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Grows while no instance exists; it is drained only by a SendAsync call after
        /// initialization, not by Initialize or Flush.
        /// </summary>
        private readonly List<Event> _eventsCache = new List<Event>();

        internal LateInitializeEventStreamProxy()
        {
        }

        public bool IsInitialized
        {
            get
            {
                lock(_syncRoot)
                {
                    return _instance != null;
                }
            }
        }

        public void SendAsync(Event eventToSend)
        {
            lock(_syncRoot)
            {
                if (_instance != null)
                {
                    if (_eventsCache.Count > 0)
                    {
                        foreach (Event cachedEvent in _eventsCache)
                        {
                            _instance.SendAsync(cachedEvent);
                        }
                        _eventsCache.Clear();
                    }

                    _instance.SendAsync(eventToSend);
                }
                else
                {
                    _eventsCache.Add(eventToSend);
                }
            }
        }

        public void Flush()
        {
            lock(_syncRoot)
            {
                // Does nothing before initialization, and queued events stay in the cache.
                _instance?.Flush();
            }
        }

        public void Initialize(EventsConfiguration configuration,
                               System.Func<global::EventStream.EventStreamSettings> getSettingsFunc,
                               System.Func<IAmbientContext> getAmbientContextFunc,
                               System.Func<IEventDispatcher> getEventDispatcherFunc)
        {
            lock(_syncRoot)
            {
                // Built under the lock, so a concurrent SendAsync either queues its event first or
                // sends through the new stream; calling Initialize again replaces the stream.
                _instance = new EventStream.EventStream(getAmbientContextFunc(),
                                                        getEventDispatcherFunc(),
                                                        getSettingsFunc(),
                                                        configuration)
                {
                    BeforeDispatchInterceptor = new EventInterceptor()
                };
            }
        }

        public void Invalidate()
        {
            lock(_syncRoot)
            {
                _instance = null;
            }
        }
    }
}
