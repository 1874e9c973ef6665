/*
 * Relays each model passed to Set straight to the handlers attached to Updated, and keeps no copy
 * of it.
 */
using System;
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal class MetaFeatureLobbyWidgetContext : IMetaFeatureLobbyWidgetContext
    {
        /// <summary>
        /// The empty default handler keeps the event non-null, so Set can raise it when nobody has
        /// subscribed.
        /// </summary>
        public event Action<FeaturedMetaFeatureModel> Updated = _ => { };

        public void Set(FeaturedMetaFeatureModel model)
        {
            Updated(model);
        }
    }
}
