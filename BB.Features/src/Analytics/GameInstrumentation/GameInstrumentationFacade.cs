/*
 * Sends custom events and instrument-client events to the instrumentation API through one network
 * execution strategy built at construction. The source, key-value and name-only SendCustomEvent
 * overloads each wrap their input in a dictionary and end in the dictionary overload.
 */
using System.Collections.Generic;
using System.Threading;
using BB.Execution;
using BB.Features.Analytics.GameInstrumentation.Communication;
using BB.Features.ErrorHandling;

namespace BB.Features.Analytics.GameInstrumentation
{
    internal class GameInstrumentationFacade : IGameInstrumentationFacade
    {
        private readonly IGameInstrumentationApi _api;

        private readonly IExecutionStrategy _strategy;

        public GameInstrumentationFacade(
            IGameInstrumentationApi api,
            INetworkExecutionStrategyBuilder builder)
        {
            _api = api;
            // The strategy is built once and shared by every send.
            _strategy = builder.ForSilentRequest(7100).Build();
        }

        public void SendCustomEvent(string eventName, string source)
        {
            // A bare source becomes the value under the key "Source".
            SendCustomEvent(eventName, "Source", source);
        }
        
        public void SendCustomEvent(string eventName, string key, object value)
        {
            // A null key makes the dictionary initializer throw ArgumentNullException in the
            // caller, before anything is sent.
            SendCustomEvent(
                eventName,
                new Dictionary<string, object>
                {
                    [key] = value,
                });
        }
        
        /// <summary>
        /// Because this is async void, the caller cannot await the send, and no token can cancel
        /// it.
        /// </summary>
        public async void SendCustomEvent(string eventName, IReadOnlyDictionary<string, object> parameters)
        {
            await _strategy.ExecuteAsync(
                () => _api.SendCustomEventAsync(eventName, parameters),
                CancellationToken.None);
        }

        public void SendCustomEvent(string eventName)
        {
            SendCustomEvent(eventName, new Dictionary<string, object>());
        }
        
        public async void SendInstrumentClientEvent(
            string eventName,
            IReadOnlyDictionary<string, object> eventParameters)
        {
            await _strategy.ExecuteAsync(
                () => _api.SendInstrumentClientEventAsync(eventName, eventParameters),
                CancellationToken.None);
        }
    }
}
