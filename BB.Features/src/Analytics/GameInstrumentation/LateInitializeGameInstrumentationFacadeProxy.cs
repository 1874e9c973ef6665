/*
 * Stands in for the game instrumentation facade until a real one is supplied. Before Initialize,
 * every SendCustomEvent or SendInstrumentClientEvent call is stored in the events repository
 * through the matching Add method. After Initialize, calls go straight to the supplied facade.
 * PriorLoginGameInstrumentationEventsSender supplies the facade and then drains the repository.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Analytics.GameInstrumentation
{
    public class LateInitializeGameInstrumentationFacadeProxy : IGameInstrumentationFacade, IGameInstrumentationProxyInitializer
    {
        private readonly IGameInstrumentationEventsRepository _eventsRepository;
        private readonly object _sync = new object();
        private IGameInstrumentationFacade _instance;

        public LateInitializeGameInstrumentationFacadeProxy(IGameInstrumentationEventsRepository eventsRepository)
        {
            _eventsRepository = eventsRepository;
        }

        public void SendCustomEvent(string eventName, string source)
        {
            // The null check and the buffering share the lock with Initialize. A call therefore
            // either buffers before Initialize or forwards after it, and never buffers once the
            // facade is set.
            lock (_sync)
            {
                if (_instance == null)
                {
                    _eventsRepository.AddCustomEvent(eventName, source);
                    return;
                }
            }
            // Forwarding happens after the lock is released, so the facade's work does not hold
            // _sync.
            _instance.SendCustomEvent(eventName, source);
        }

        public void SendCustomEvent(string eventName, string key, object value)
        {
            lock (_sync)
            {
                if (_instance == null)
                {
                    _eventsRepository.AddCustomEvent(eventName, key, value);
                    return;
                }
            }
            _instance.SendCustomEvent(eventName, key, value);
        }

        public void SendCustomEvent(string eventName, IReadOnlyDictionary<string, object> parameters)
        {
            lock (_sync)
            {
                if (_instance == null)
                {
                    _eventsRepository.AddCustomEvent(eventName, parameters);
                    return;
                }
            }
            _instance.SendCustomEvent(eventName, parameters);
        }

        public void SendCustomEvent(string eventName)
        {
            lock (_sync)
            {
                if (_instance == null)
                {
                    _eventsRepository.AddCustomEvent(eventName);
                    return;
                }
            }
            _instance.SendCustomEvent(eventName);
        }

        public void SendInstrumentClientEvent(string eventName, IReadOnlyDictionary<string, object> eventParameters)
        {
            lock (_sync)
            {
                if (_instance == null)
                {
                    _eventsRepository.AddInstrumentClientEvent(eventName, eventParameters);
                    return;
                }
            }
            _instance.SendInstrumentClientEvent(eventName, eventParameters);
        }

        /// <summary>
        /// Once this runs, later calls forward. Events buffered earlier stay in the repository
        /// until someone drains them.
        /// </summary>
        public void Initialize(IGameInstrumentationFacade instrumentationFacade)
        {
            lock (_sync)
            {
                _instance = instrumentationFacade;
            }
        }
    }
}
