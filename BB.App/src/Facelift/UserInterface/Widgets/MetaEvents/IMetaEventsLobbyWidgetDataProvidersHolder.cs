/*
 * Declares Get and Remove of meta event data providers, each keyed by
 * MetaEventsLobbyWidgetIdentifier.
 */
namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal interface IMetaEventsLobbyWidgetDataProvidersHolder
    {
        IMetaEventsLobbyWidgetDataProvider Get(MetaEventsLobbyWidgetIdentifier iconIdentifier);

        void Remove(MetaEventsLobbyWidgetIdentifier iconIdentifier);
    }
}
