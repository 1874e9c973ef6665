/*
 * Takes instrumentation events in five shapes: custom events by source, by one key and value, by a
 * parameter dictionary, or by name alone, plus instrument-client events with parameters. Each
 * shape has a matching method that returns the stored events of that shape as an array.
 */
using System.Collections.Generic;

namespace BB.Features.Analytics.GameInstrumentation
{
    public interface IGameInstrumentationEventsRepository
    {
        void AddCustomEvent(string eventName, string source);

        void AddCustomEvent(string eventName, string key, object value);

        void AddCustomEvent(string eventName, IReadOnlyDictionary<string, object> parameters);

        void AddCustomEvent(string eventName);

        void AddInstrumentClientEvent(string eventName, IReadOnlyDictionary<string, object> eventParameters);

        (string eventName, string source)[] RemoveSourceEvents();

        (string eventName, string key, object value)[] RemoveKeyValueEvents();

        (string eventName, IReadOnlyDictionary<string, object> parameters)[] RemoveParameteredEvents();

        /// <summary>
        /// Returns the name-only events, the shape stored by the AddCustomEvent(string) overload.
        /// </summary>
        string[] EraseNamedEvents();

        (string eventName, IReadOnlyDictionary<string, object> eventParameters)[] RemoveInstrumentEvents();
    }
}
