/*
 * Fetches the featured configuration and hands its meta-feature list to a widgets manager built
 * for this controller and layout. After that, it reapplies the list whenever the provider signals
 * a change that actually alters the list. OnStart finishes the first push before it attaches the
 * update handler, and OnStop detaches the handler. Fetching retries until a configuration arrives
 * or the controller stops.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Common;
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal class MetaFeatureLobbyWidgetController : ControllerBase
    {
        private readonly IFeaturedConfigurationProvider _configurationProvider;
        private readonly IMetaFeatureLobbyWidgetsManager _metaFeatureLobbyWidgetsManager;
        private FeaturedConfigurationModel _configuration;

        public MetaFeatureLobbyWidgetController(
            IFeaturedConfigurationProvider configurationProvider,
            Func<ControllerBase, ILobbyWidgetLayoutComponent, IMetaFeatureLobbyWidgetsManager> hudEventWidgetsManagerFactory,
            ILobbyWidgetLayoutComponent layoutComponent)
        {
            _configurationProvider = configurationProvider;
            // The factory receives this controller and the layout component, so the manager is
            // bound to them for this controller's lifetime.
            _metaFeatureLobbyWidgetsManager = hudEventWidgetsManagerFactory.Invoke(this, layoutComponent);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _configuration = await GetConfigurationAsync();
            // A null configuration only comes back when the retry loop ended because the
            // controller stopped.
            if (_configuration == null || IsControllerDead)
            {
                return;
            }

            await _metaFeatureLobbyWidgetsManager.UpdateConfigurationAsync(_configuration.MetaFeatures);
            if (IsControllerDead)
            {
                return;
            }

            // The handler is attached only after the first push has completed, so an update cannot
            // run while _configuration is still unset or the initial push is in flight.
            _configurationProvider.ConfigurationUpdated += OnConfigurationUpdated;
        }

        protected override void OnStop()
        {
            _configurationProvider.ConfigurationUpdated -= OnConfigurationUpdated;
        }

        protected override void OnDispose()
        {
        }

        private async void OnConfigurationUpdated()
        {
            var newConfiguration = await GetConfigurationAsync();

            // IsControllerAlive is checked first, which skips the comparison when the fetch ended
            // because the controller stopped. SequenceEqual compares the lists element by element,
            // so an unchanged list causes no manager update.
            if (IsControllerAlive 
                && _configuration != null
                && !_configuration.MetaFeatures.SequenceEqual(newConfiguration.MetaFeatures))
            {
                _configuration = newConfiguration;
                await _metaFeatureLobbyWidgetsManager.UpdateConfigurationAsync(_configuration.MetaFeatures);
            }
        }

        private async Task<FeaturedConfigurationModel> GetConfigurationAsync()
        {
            FeaturedConfigurationModel configuration = null;
            // The loop asks again while the result is null. A cancellation thrown by GetAsync is
            // swallowed, and the loop condition then sees that the controller is no longer alive
            // and exits.
            while (IsControllerAlive && configuration == null)
            {
                try
                {
                    var operationResult = await _configurationProvider.GetAsync(StopToken);
                    if (operationResult.IsCompleted || IsControllerAlive)
                    {
                        // A null Result leaves configuration null, so the loop repeats the
                        // request.
                        configuration = operationResult.Result;
                    }
                }
                catch (OperationCanceledException)
                {
                }
            }

            return configuration;
        }
    }
}
