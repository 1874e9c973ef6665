// Replaces the EventStream library's stream (stand-in written from the game's callers).
using System.Collections.Generic;
using EventStream.Abstractions;
using EventStream.Configuration;

namespace EventStream
{
    /// <summary>
    /// Builds each event sent to it (its name under "event", the ambient values, then its own
    /// fields, which win over ambient ones), lets the interceptor see it and queues it on the
    /// dispatcher. Nothing is sent while the settings disable the stream, nor an event the user
    /// is sampled out of.
    /// </summary>
    public class EventStream : IEventStream
    {
        public const string EventNameKey = "event";

        private readonly IAmbientContext _ambientContext;
        private readonly IEventDispatcher _dispatcher;
        private readonly EventStreamSettings _settings;
        private readonly EventsConfiguration _configuration;

        public EventStream(IAmbientContext ambientContext,
                           IEventDispatcher dispatcher,
                           EventStreamSettings settings,
                           EventsConfiguration configuration)
        {
            _ambientContext = ambientContext;
            _dispatcher = dispatcher;
            _settings = settings;
            _configuration = configuration;
        }

        public IEventInterceptor BeforeDispatchInterceptor { get; set; }

        public void SendAsync(Event eventToSend)
        {
            if (eventToSend == null || !_settings.IsEnabled) {
                return;
            }

            if (_settings.IsSamplingEnabled && _configuration.IsSampledOut(eventToSend.Name, _ambientContext.UserSeed)) {
                return;
            }

            var fields = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>(EventNameKey, eventToSend.Name) };
            fields.AddRange(_ambientContext.GetValues());
            var built = new Event(eventToSend.Name, fields).With(eventToSend.Fields);

            if (BeforeDispatchInterceptor != null) {
                built = BeforeDispatchInterceptor.Process(built);
                if (built == null) {
                    return;
                }
            }

            _dispatcher.Dispatch(built);
        }

        public void Flush()
        {
            _dispatcher.Flush();
        }
    }
}
