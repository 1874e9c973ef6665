/*
 * Declares an Update taking a FeaturedMetaEventModel and an Updated event carrying a model of that
 * type.
 */
using System;
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal interface IMetaEventsLobbyWidgetDataProvider
    {
        event Action<FeaturedMetaEventModel> Updated;
        
        void Update(FeaturedMetaEventModel featuredDockIconContext);
    }
}
