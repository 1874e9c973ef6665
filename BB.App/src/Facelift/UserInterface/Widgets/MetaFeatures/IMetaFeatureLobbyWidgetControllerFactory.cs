/*
 * Declares cancellable async creation of a ControllerBase for a FeaturedMetaFeatureModel on a
 * ContainerNode canvas; the result comes back as an IOperationResult, unlike the meta event
 * factory's concrete OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal interface IMetaFeatureLobbyWidgetControllerFactory
    {
        Task<IOperationResult<ControllerBase>> CreateControllerAsync(FeaturedMetaFeatureModel featuredModel,
                                                                     ContainerNode           canvas,
                                                                     CancellationToken       token);
    }
}
