/*
 * Hosts a single meta event icon inside a lobby widget placeholder, chosen from the featured
 * configuration. On start, and whenever the configuration provider reports an update, it fetches
 * the configuration and ignores it if its meta event list equals the last one applied. It hides
 * the widget when there are no meta events and otherwise takes the first one. If that event's
 * identifier matches the current one, the new model goes into the shared data provider so the
 * running icon controller refreshes. Otherwise the child controller is replaced with a new one
 * from the factory and the widget is shown.
 */
using System.Linq;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Common;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal class MetaEventsLobbyWidgetController : ControllerBase
    {
        private readonly IFeaturedConfigurationProvider _configurationProvider;
        private readonly ILobbyWidgetLayoutComponent _metaEventWidgetComponent;
        private readonly IMetaEventsLobbyWidgetDataProvidersHolder _metaEventsWidgetDataProvidersHolder;
        private readonly IMetaEventsLobbyWidgetControllerFactory _metaEventsWidgetControllerFactory;
        
        /// <summary>
        /// Last applied configuration, stored only once a usable meta event was found; null makes
        /// the next fetched configuration count as new.
        /// </summary>
        private FeaturedConfigurationModel _configuration;
        /// <summary>
        /// Identifier of the event currently shown, used to choose between updating in place and
        /// replacing the child controller.
        /// </summary>
        private MetaEventsLobbyWidgetIdentifier _metaEventsLobbyWidgetIdentifier;
        private ControllerBase _metaEventsController;

        public MetaEventsLobbyWidgetController(
            ILobbyWidgetLayoutComponent component,
            IFeaturedConfigurationProvider configurationProvider,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventsLobbyWidgetControllerFactory metaEventsWidgetControllerFactory)
        {
            _metaEventWidgetComponent = component;
            _configurationProvider = configurationProvider;
            _metaEventsWidgetDataProvidersHolder = metaEventsWidgetDataProvidersHolder;
            _metaEventsWidgetControllerFactory = metaEventsWidgetControllerFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Subscribing before the first fetch means an update raised while that fetch runs
            // triggers another fetch.
            _configurationProvider.ConfigurationUpdated += OnConfigurationUpdated;
            UpdateConfiguration();
        }

        protected override void OnStop()
        {
            _configurationProvider.ConfigurationUpdated -= OnConfigurationUpdated;
        }

        protected override void OnDispose()
        {
        }

        private void OnConfigurationUpdated()
        {
            UpdateConfiguration();
        }

        private async void UpdateConfiguration()
        {
            var configurationResult = await _configurationProvider.GetAsync(StopToken);
            if (configurationResult.IsCancelled || IsControllerDead)
            {
                return;
            }

            var configuration = configurationResult.Result;
            
            // True when the stored meta event list equals the new one element by element, in which
            // case nothing changes.
            if (IsConfigurationExist(configuration))
            {
                return;
            }

            var metaEvents = configuration.MetaEvents;
            
            if (metaEvents.IsNullOrEmpty())
            {
                RemoveControllerAndHideWidget();
                return;
            }
            
            // Only the first meta event is shown; a null first element is handled like an empty
            // list.
            var featuredModel = metaEvents.FirstOrDefault();
            if (featuredModel == null)
            {
                RemoveControllerAndHideWidget();
                return;
            }
            
            _configuration = configuration;

            UpdateWidget(featuredModel);
        }

        private async void UpdateWidget(FeaturedMetaEventModel featuredModel)
        {
            var newMetaEventIdentifier = new MetaEventsLobbyWidgetIdentifier(featuredModel);
            // Static Equals returns false while no identifier is stored yet, so the first event
            // always takes the replace path.
            if (Equals(_metaEventsLobbyWidgetIdentifier, newMetaEventIdentifier))
            {
                // Same event: the new model goes to the shared provider, whose Updated event lets
                // the existing icon controller refresh without being recreated.
                _metaEventsWidgetDataProvidersHolder.Get(newMetaEventIdentifier).Update(featuredModel);
                return;
            }
            
            // Stored before the await, so a call for the same event during creation takes the
            // update path instead of creating a second controller.
            _metaEventsLobbyWidgetIdentifier = newMetaEventIdentifier;
            this.RemoveIfNotNull(_metaEventsController, true);
            
            var result = await _metaEventsWidgetControllerFactory.CreateControllerAsync(
                featuredModel,
                _metaEventWidgetComponent.Placeholder,
                StopToken);
            
            // When stopped or dead meanwhile, the new controller is disposed and not added.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }
            
            _metaEventsController = result.Result;
            AddController(_metaEventsController);
            
            _metaEventWidgetComponent.Show();
        }

        private bool IsConfigurationExist(FeaturedConfigurationModel configuration)
        {
            return _configuration != null && _configuration.MetaEvents.SequenceEqual(configuration.MetaEvents);
        }

        /// <summary>
        /// Clearing all three fields makes the next non-empty configuration rebuild the widget from
        /// scratch.
        /// </summary>
        private void RemoveControllerAndHideWidget()
        {
            this.RemoveIfNotNull(_metaEventsController, true);
            _metaEventsController = null;
            _configuration = null;
            _metaEventsLobbyWidgetIdentifier = null;
            _metaEventWidgetComponent.Hide();
        }
    }
}
