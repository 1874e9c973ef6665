/*
 * Base for map screen controllers; subclasses supply only the scene reference, scene type and city
 * type. Initialization builds the map sections child on this controller's own view context and
 * canvas. Each start publishes the subclass's scene identity to the shared scene holder, listens
 * for map switches and begins creating the featured dock in the background. A map switch sends a
 * hide event to the dock. The subscription is released on stop, so a restart does not add a second
 * handler.
 */
using BB.App.GradualLobbyUi;
using BB.App.Map.Events;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Events;
using BB.Features.Utils;

namespace BB.App.Map
{
    public abstract class MapControllerBase : ControllerBase
    {
        private readonly MapControllerParams _parameters;
        private readonly IControllerFactory _controllerFactory;
        private readonly ISceneHolder _sceneHolder;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly MapEventAggregator _mapEventAggregator;

        /// <summary>
        /// Written into the shared scene holder on every start.
        /// </summary>
        protected abstract string RefId { get; }
        
        protected abstract SceneType SceneType { get; }
        
        /// <summary>
        /// Passed to the featured dock parameters when the dock is created.
        /// </summary>
        protected abstract CityType CityType { get; }

        protected MapControllerBase(MapControllerParams parameters, IControllerFactory controllerFactory,
            ISceneHolder sceneHolder, ICreateControllerCommand createControllerCommand, MapEventAggregator mapEventAggregator)
        {
            _parameters = parameters;
            _controllerFactory = controllerFactory;
            _sceneHolder = sceneHolder;
            _createControllerCommand = createControllerCommand;
            _mapEventAggregator = mapEventAggregator;
        }

        /// <summary>
        /// Runs before OnStart, so the map sections controller is already a child when the scene is
        /// published.
        /// </summary>
        protected override void OnInitialize()
        {
            var mapSectionsController = _controllerFactory
                .CreateEx<MapSectionsController, MapSectionsController.MapSectionsParams>(_parameters.MapSetionsParams)
                .WithContext(ViewContext)
                .WithCanvas(Canvas)
                .Build();

            AddController(mapSectionsController);
        }

        protected override void OnStart()
        {
            // Overwrites whatever a previously started map stored, so the scene holder reflects
            // the most recently started map.
            _sceneHolder.RefId = RefId;
            _sceneHolder.Scene = SceneType;
            // Paired with the Unsubscribe in OnStop; without it, every stop/start cycle would add
            // another OnSwitchMap handler.
            _mapEventAggregator.SwitchMap.Subscribe(OnSwitchMap);
            
            // Not awaited: OnStart returns before the dock exists, and the dock is added later,
            // once creation finishes.
            InitializeFeaturedDock();
        }

        protected override void OnStop()
        {
            _mapEventAggregator.SwitchMap.Unsubscribe(OnSwitchMap);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The target map type is ignored; any switch hides the dock.
        /// </summary>
        private void OnSwitchMap(MapType type)
        {
            DispatchDivingEvent(HideFeaturedDockEvent.Default);
        }

        /// <summary>
        /// Both branches build a FeaturedDocksController with this map's city type and the dock
        /// view context from the parameters. StopToken lets a stop cancel a creation that is still
        /// in flight. The controller is added only when the result reports IsCompleted. When
        /// GradualFeaturedDockAllowed is set, the dock is wrapped in a
        /// ConditionallyAddedParameterizedController.
        /// </summary>
        private async void InitializeFeaturedDock()
        {
            if (_parameters.GradualFeaturedDockAllowed)
            {
                var getControllerResult = await _createControllerCommand.CreateControllerAsync<ConditionallyAddedParameterizedController<FeaturedDocksController, FeaturedDockControllerParameters>, FeaturedDockControllerParameters>(new FeaturedDockControllerParameters(CityType), null, _parameters.FeaturedDockViewContext, null, null, StopToken);
                if (getControllerResult.IsCompleted)
                {
                    // The wrapped type is cast to ControllerBase here, because the generic result
                    // is typed as the wrapper.
                    AddController(getControllerResult.Result as ControllerBase);
                }
            }
            else
            {
                var getControllerResult = await _createControllerCommand.CreateControllerAsync<FeaturedDocksController, FeaturedDockControllerParameters>(new FeaturedDockControllerParameters(CityType), null, _parameters.FeaturedDockViewContext, null, null, StopToken);
                if (getControllerResult.IsCompleted)
                {
                    AddController(getControllerResult.Result);
                }
            }
        }

        /// <summary>
        /// Filled in by the subclass or its creator; every field is read only by this base class.
        /// </summary>
        public class MapControllerParams
        {
            public MapSectionsController.MapSectionsParams MapSetionsParams;
            public IViewContext FeaturedDockViewContext;
            public bool GradualFeaturedDockAllowed;
        }
    }
}
