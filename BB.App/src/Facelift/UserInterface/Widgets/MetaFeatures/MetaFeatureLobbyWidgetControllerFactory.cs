/*
 * Maps a featured meta-feature model to the controller class that displays it and creates that
 * controller on the given canvas through the create-controller command. Only ChefFeaturedModel is
 * handled; any other model type throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal class MetaFeatureLobbyWidgetControllerFactory : IMetaFeatureLobbyWidgetControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public MetaFeatureLobbyWidgetControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }
        
        public Task<IOperationResult<ControllerBase>> CreateControllerAsync(FeaturedMetaFeatureModel featuredModel, 
            ContainerNode canvas,
            CancellationToken token)
        {
            if (featuredModel is ChefFeaturedModel chefModel)
            {
                // The typed result is re-exposed as IOperationResult<ControllerBase> to match the
                // return type the interface declares.
                return _createControllerCommand.CreateControllerAsync<App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.ChefLobbyWidgetController, ChefFeaturedModel>(chefModel, canvas: canvas, token: token)
                    .AsInterfaceAsync()
                    .AsCovariantAsync<ControllerBase, Chef.ChefLobbyWidgetController>();
            }

            // The method is not async, so this exception is thrown directly to the caller instead
            // of as a faulted task. A null model also reaches this line, and reading
            // featuredModel.Type then throws NullReferenceException.
            throw new ArgumentOutOfRangeException($"Not supported meta feature of type {featuredModel.Type}");
        }
    }
}
