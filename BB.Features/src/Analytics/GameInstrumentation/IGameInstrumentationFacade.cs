/*
 * Event sending entry point. Its SendCustomEvent overloads take a name alone, a name with a
 * source, a name with one key and value, or a name with a parameter dictionary;
 * SendInstrumentClientEvent takes a name with parameters.
 */
using System.Collections.Generic;

namespace BB.Features.Analytics.GameInstrumentation
{
    public interface IGameInstrumentationFacade
    {
        void SendCustomEvent(string eventName, string source);

        void SendCustomEvent(string eventName, string key, object value);

        void SendCustomEvent(string eventName, IReadOnlyDictionary<string, object> parameters);

        void SendCustomEvent(string eventName);

        void SendInstrumentClientEvent(string eventName, IReadOnlyDictionary<string, object> eventParameters);
    }
}
