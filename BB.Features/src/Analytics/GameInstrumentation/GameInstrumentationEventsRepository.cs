/*
 * Buffers five kinds of instrumentation events in separate lists until a consumer drains them.
 * Each Add method appends under a lock on its own list, and each Remove or Erase method takes a
 * snapshot and clears the list under that same lock. Because the snapshot and the clear happen in
 * one locked step, an event added from another thread goes either into the returned batch or into
 * the next one, never into both and never lost. The five locks are independent, so draining one
 * kind does not block adding another.
 */
using System.Collections.Generic;

namespace BB.Features.Analytics.GameInstrumentation
{
    public class GameInstrumentationEventsRepository : IGameInstrumentationEventsRepository
    {
        /// <summary>
        /// Each list is also its own lock object, and readonly keeps that lock target from
        /// changing.
        /// </summary>
        private readonly List<(string eventName, string source)> _sourceEventsCache =
            new List<(string eventName, string source)>();

        private readonly List<(string eventName, string key, object value)> _keyValueEventsCache =
            new List<(string eventName, string key, object value)>();

        private readonly List<(string eventName, IReadOnlyDictionary<string, object> parameters)>
            _parameteredEventsCache =
                new List<(string eventName, IReadOnlyDictionary<string, object> parameters)>();

        /// <summary>
        /// Plain names with no parameters; duplicates are kept in insertion order.
        /// </summary>
        private readonly List<string> _namedEventsCache = new List<string>();

        private readonly List<(string eventName, IReadOnlyDictionary<string, object> parameters)>
            _instrumentEventsCache =
                new List<(string eventName, IReadOnlyDictionary<string, object> parameters)>();

        public void AddCustomEvent(string eventName, string source)
        {
            lock (_sourceEventsCache)
            {
                _sourceEventsCache.Add((eventName, source));
            }
        }

        public void AddCustomEvent(string eventName, string key, object value)
        {
            lock (_keyValueEventsCache)
            {
                _keyValueEventsCache.Add((eventName, key, value));
            }
        }

        /// <summary>
        /// The dictionary is stored by reference, so changes made to the underlying dictionary
        /// before draining show up in the drained event.
        /// </summary>
        public void AddCustomEvent(string eventName, IReadOnlyDictionary<string, object> parameters)
        {
            lock (_parameteredEventsCache)
            {
                _parameteredEventsCache.Add((eventName, parameters));
            }
        }

        public void AddCustomEvent(string eventName)
        {
            lock (_namedEventsCache)
            {
                _namedEventsCache.Add(eventName);
            }
        }

        public void AddInstrumentClientEvent(
            string eventName,
            IReadOnlyDictionary<string, object> eventParameters)
        {
            lock (_instrumentEventsCache)
            {
                _instrumentEventsCache.Add((eventName, eventParameters));
            }
        }

        public (string eventName, string source)[] RemoveSourceEvents()
        {
            lock (_sourceEventsCache)
            {
                // ToArray copies before Clear, so the caller owns the returned array; an empty
                // list yields an empty array, not null.
                var events = _sourceEventsCache.ToArray();
                _sourceEventsCache.Clear();
                return events;
            }
        }

        public (string eventName, string key, object value)[] RemoveKeyValueEvents()
        {
            lock (_keyValueEventsCache)
            {
                var events = _keyValueEventsCache.ToArray();
                _keyValueEventsCache.Clear();
                return events;
            }
        }

        public (string eventName, IReadOnlyDictionary<string, object> parameters)[] RemoveParameteredEvents()
        {
            lock (_parameteredEventsCache)
            {
                var events = _parameteredEventsCache.ToArray();
                _parameteredEventsCache.Clear();
                return events;
            }
        }

        /// <summary>
        /// Works like the Remove methods, here for plain names.
        /// </summary>
        public string[] EraseNamedEvents()
        {
            lock (_namedEventsCache)
            {
                var events = _namedEventsCache.ToArray();
                _namedEventsCache.Clear();
                return events;
            }
        }

        public (string eventName, IReadOnlyDictionary<string, object> eventParameters)[] RemoveInstrumentEvents()
        {
            lock (_instrumentEventsCache)
            {
                var events = _instrumentEventsCache.ToArray();
                _instrumentEventsCache.Clear();
                return events;
            }
        }
    }
}
