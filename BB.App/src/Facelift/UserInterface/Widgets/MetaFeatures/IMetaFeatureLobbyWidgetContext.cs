/*
 * Declares a Set taking a FeaturedMetaFeatureModel and an Updated event carrying the same model
 * type.
 */
using System;
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal interface IMetaFeatureLobbyWidgetContext 
    {
        event Action<FeaturedMetaFeatureModel> Updated;
        
        void Set(FeaturedMetaFeatureModel model);
    }
}
