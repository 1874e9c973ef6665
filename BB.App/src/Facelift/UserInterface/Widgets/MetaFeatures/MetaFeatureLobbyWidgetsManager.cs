/*
 * Keeps at most one meta-feature widget controller in the lobby layout, built for the first model
 * of each configuration. When the new first model has the same identifier as the one shown, the
 * existing controller's context receives the model. Otherwise the old controller is removed from
 * the parent, and a new one is created through the factory, placed in the layout's placeholder and
 * added as a child of the parent controller. The stored identifier and controller carry the state
 * between updates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Utils;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal class MetaFeatureLobbyWidgetsManager : IMetaFeatureLobbyWidgetsManager
    {
        private readonly ControllerBase _parentController;
        private readonly IMetaFeatureLobbyWidgetControllerFactory _metaFeatureLobbyWidgetControllerFactory;
        private readonly IMetaFeatureLobbyWidgetContextProvider _metaFeatureLobbyWidgetContextProvider;

        private readonly ILobbyWidgetLayoutComponent _widgetLayoutComponent;

        private MetaFeatureLobbyWidgetIdentifier _currentMetaFeatureLobby;
        private ControllerBase _metaFeatureController;


        public MetaFeatureLobbyWidgetsManager(
            ControllerBase parentController,
            ILobbyWidgetLayoutComponent widgetLayoutComponent,
            IMetaFeatureLobbyWidgetControllerFactory metaFeatureLobbyWidgetControllerFactory,
            IMetaFeatureLobbyWidgetContextProvider metaFeatureLobbyWidgetContextProvider)
        {
            _parentController = parentController;
            _metaFeatureLobbyWidgetControllerFactory = metaFeatureLobbyWidgetControllerFactory;
            _metaFeatureLobbyWidgetContextProvider = metaFeatureLobbyWidgetContextProvider;

            _widgetLayoutComponent = widgetLayoutComponent;
        }

        public async Task UpdateConfigurationAsync(IReadOnlyList<FeaturedMetaFeatureModel> featuredModels)
        {
            // A null or empty list hides the layout and any other list shows it; the parameter
            // named visible is true exactly when there is nothing to show.
            SetWidgetVisibility(featuredModels.IsNullOrEmpty());

            var metaFeatureToShow = featuredModels.FirstOrDefault();
            if (metaFeatureToShow == null)
            {
                // With nothing to show the current widget controller is removed, and the stored
                // identifier is cleared.
                _parentController.RemoveIfNotNull(_metaFeatureController, true);
                _metaFeatureController = null;
                _currentMetaFeatureLobby = null;
                return;
            }

            await UpdateWidgetAsync(metaFeatureToShow);
        }

        private async Task UpdateWidgetAsync(FeaturedMetaFeatureModel featuredModel)
        {
            var widgetIdentifier = new MetaFeatureLobbyWidgetIdentifier(featuredModel);
            // The static Equals is used, so a null current identifier on the first update compares
            // unequal without a null check.
            if (Equals(_currentMetaFeatureLobby, widgetIdentifier))
            {
                _metaFeatureLobbyWidgetContextProvider.Get(widgetIdentifier).Set(featuredModel);
            }
            else
            {
                _parentController.RemoveIfNotNull(_metaFeatureController, true);
                // The identifier is stored before the factory is awaited, so an update for the
                // same feature that arrives during creation takes the context path instead of
                // starting a second controller.
                _currentMetaFeatureLobby = widgetIdentifier;
                await CreateAndAddControllerAsync(featuredModel);
            }
        }

        private void SetWidgetVisibility(bool visible)
        {
            if (visible)
            {
                _widgetLayoutComponent.Hide();
                return;
            }

            _widgetLayoutComponent.Show();
        }

        private async Task CreateAndAddControllerAsync(FeaturedMetaFeatureModel featuredModel)
        {
            // The controller is created under the parent's stop token. If that token is cancelled
            // or the result is cancelled, a completed controller is disposed instead of being
            // added to a stopping parent.
            var controllerResult = await _metaFeatureLobbyWidgetControllerFactory
                .CreateControllerAsync(featuredModel, _widgetLayoutComponent.Placeholder, _parentController.StopToken);

            if (controllerResult.IsCancelled || _parentController.StopToken.IsCancellationRequested)
            {
                controllerResult.DisposeIfCompleted();
                
                return;
            }

            _metaFeatureController = controllerResult.Result;
            _parentController.AddController(_metaFeatureController);
        }
    }
}
