/*
 * Relays a meta event model to every subscriber of Updated; the empty default delegate lets Update
 * run even with no subscribers.
 */
using BB.Features.Facelift.UserInterface.Featured.Models;
using System;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal class MetaEventsLobbyWidgetDataProvider : IMetaEventsLobbyWidgetDataProvider
    {
        public event Action<FeaturedMetaEventModel> Updated = delegate { };

        public void Update(FeaturedMetaEventModel metaEventModel)
        {
            Updated(metaEventModel);
        }
    }
}
