/*
 * Keeps one data provider per widget identifier so that the lobby widget controller and the icon
 * controller share it. Get creates and stores a provider on the first request, and later calls
 * with an equal identifier return the same instance. Remove drops it, so a later Get makes a new
 * one.
 */
using System.Collections.Generic;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal class MetaEventsLobbyWidgetDataProvidersHolder : IMetaEventsLobbyWidgetDataProvidersHolder
    {
        private readonly Dictionary<MetaEventsLobbyWidgetIdentifier, IMetaEventsLobbyWidgetDataProvider> _iconContextProviders = new Dictionary<MetaEventsLobbyWidgetIdentifier, IMetaEventsLobbyWidgetDataProvider>();

        public IMetaEventsLobbyWidgetDataProvider Get(MetaEventsLobbyWidgetIdentifier iconIdentifier)
        {
            if (_iconContextProviders.TryGetValue(iconIdentifier, out var provider))
            {
                return provider;
            }

            provider = new MetaEventsLobbyWidgetDataProvider();
            _iconContextProviders[iconIdentifier] = provider;
            
            return provider;
        }

        public void Remove(MetaEventsLobbyWidgetIdentifier iconIdentifier)
        {
            _iconContextProviders.Remove(iconIdentifier);
        }
    }
}
