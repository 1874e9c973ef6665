/*
 * Declares one awaitable UpdateConfigurationAsync taking a read-only list of
 * FeaturedMetaFeatureModel, with no cancellation token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Facelift.UserInterface.Featured.Models;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal interface IMetaFeatureLobbyWidgetsManager
    {
        Task UpdateConfigurationAsync(IReadOnlyList<FeaturedMetaFeatureModel> featuredModel);
    }
}
