/*
 * Runs when a pre-auth scope controller initializes. It hands its facade to the proxy initializer
 * and then drains every kind of cached event from the repository, sending each through that same
 * facade.
 */
using BB.Features.Utils.ControllerInitializer;

namespace BB.Features.Analytics.GameInstrumentation
{
    public class PriorLoginGameInstrumentationEventsSender: IPreAuthScopeControllerInitializer
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;
        private readonly IGameInstrumentationEventsRepository _repository;
        private readonly IGameInstrumentationProxyInitializer _proxyInitializer;

        public PriorLoginGameInstrumentationEventsSender(
            IGameInstrumentationFacade instrumentationFacade,
            IGameInstrumentationEventsRepository repository,
            IGameInstrumentationProxyInitializer proxyInitializer)
        {
            _instrumentationFacade = instrumentationFacade;
            _repository = repository;
            _proxyInitializer = proxyInitializer;
        }

        public void Initialize(Controllers.ControllerBase controller)
        {
            // The proxy is switched over before draining, so events raised from now on are sent
            // directly instead of being added to the repository being emptied.
            _proxyInitializer.Initialize(_instrumentationFacade);
            SendCachedEvents();
        }

        /// <summary>
        /// Cached events are replayed grouped by kind in this fixed order: source, key/value,
        /// parameter map, name-only, then instrument-client. Any interleaving between kinds at the
        /// time they were raised is not kept.
        /// </summary>
        private void SendCachedEvents()
        {
            foreach (var customEvent in _repository.RemoveSourceEvents())
            {
                _instrumentationFacade.SendCustomEvent(customEvent.eventName, customEvent.source);
            }
            foreach (var customEvent in _repository.RemoveKeyValueEvents())
            {
                _instrumentationFacade.SendCustomEvent(customEvent.eventName, customEvent.key, customEvent.value);
            }
            foreach (var customEvent in _repository.RemoveParameteredEvents())
            {
                _instrumentationFacade.SendCustomEvent(customEvent.eventName, customEvent.parameters);
            }
            foreach (var eventName in _repository.EraseNamedEvents())
            {
                _instrumentationFacade.SendCustomEvent(eventName);
            }
            foreach (var instrumentEvent in _repository.RemoveInstrumentEvents())
            {
                _instrumentationFacade.SendInstrumentClientEvent(instrumentEvent.eventName, instrumentEvent.eventParameters);
            }
        }
    }
}
