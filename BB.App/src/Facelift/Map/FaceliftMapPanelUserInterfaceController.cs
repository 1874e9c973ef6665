/*
 * Assembles the map screen's panel controllers and places them on the canvases of an injected
 * panel layout. OnInitialize builds the top panel, side panel and tournament service controllers
 * synchronously through the controller factory. OnStart attaches the layout to this controller's
 * canvas, then launches async void initializers for the round-result, teams, left panel, friends
 * panel and featured dock controllers. These run concurrently, so the order in which they finish
 * is not fixed. Each async path stops without adding a controller when creation does not complete,
 * and each passes StopToken so the work can be cancelled. OnStop detaches the layout's canvases
 * again.
 */
using BB.App.Panels.Left;
using BB.App.Panels.Side;
using BB.App.Panels.Top;
using BB.App.Teams;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.City.Models;
using BB.Features.CityDisconnect;
using BB.Features.DailyTournaments;
using BB.Features.FeaturedDocks;
using BB.Features.Facelift;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common;
using Core;
using PackageAttributes;

namespace BB.App.Facelift.Map
{
    internal class FaceliftMapPanelUserInterfaceController : ControllerBase
    {
        /// <summary>
        /// Supplies the canvases each child controller draws into; InitializeLeftPanel also
        /// completes its gift button task.
        /// </summary>
        private readonly IFaceliftMapPanelLayout _layout;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ITeamsSettings _teamsSettings;
        private readonly IFaceliftSettings _faceliftSettings;
        private readonly IRoundProcessingSettings _roundProcessingSettings;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IControllerFactory _controllerFactory;

        /// <summary>
        /// _topPanelController is reused right after creation to host the coins widget controller;
        /// _mapFriendsPanelController is assigned only once the friends panel has been created.
        /// </summary>
        private MapFriendsPanelController _mapFriendsPanelController;
        private ControllerBase _topPanelController;

        public FaceliftMapPanelUserInterfaceController(
            IFaceliftMapPanelLayout layout,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ITeamsSettings teamsSettings,
            IFaceliftSettings faceliftSettings,
            IRoundProcessingSettings roundProcessingSettings,
            IPreloadResourcesCommand preloadResourcesCommand,
            ICreateControllerCommand createControllerCommand,
            IControllerFactory controllerFactory)
        {
            _layout = layout;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _teamsSettings = teamsSettings;
            _faceliftSettings = faceliftSettings;
            _roundProcessingSettings = roundProcessingSettings;
            _preloadResourcesCommand = preloadResourcesCommand;
            _createControllerCommand = createControllerCommand;
            _controllerFactory = controllerFactory;
        }

        /// <summary>
        /// These three are built synchronously through the factory, unlike the asynchronous ones
        /// started in OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
            InitializeTopPanel();
            InitializeSidePanel();
            InitializeTournamentController();
        }

        protected override void OnStart()
        {
            // The layout's canvases are attached before the async initializers run, so controllers
            // created into them land on canvases already attached to Canvas.
            _layout.AddToCanvas(Canvas);

            // Each of these is async void and returns at its first await, so the later calls start
            // without waiting for the earlier ones to finish.
            InitializeProcessRoundResultController();
            InitializeTeamsController();
            InitializeLeftPanel();
            InitializeFriendsPanelController();
            InitializeFeaturedDock();
        }

        protected override void OnStop()
        {
            // This only detaches the canvases; the layout and its nodes are not disposed here and
            // can be attached again by AddToCanvas.
            _layout.RemoveFromCanvas(Canvas);
        }

        protected override void OnDispose()
        {
        }

        private async void InitializeLeftPanel()
        {
            OperationResult<LeftPanelController> leftPanelControllerOp =
                await _createControllerCommand.CreateControllerAsync<LeftPanelController>(
                    null, ViewContext, _layout.LeftPanelCanvas, null, StopToken);

            // If creation did not complete, nothing is added and the gift button lookup is
            // skipped, leaving the layout's gift button task pending.
            if (!leftPanelControllerOp.IsCompleted)
            {
                return;
            }

            AddController(leftPanelControllerOp.Result);
            // This must follow creation of the left panel, because the lookup searches the left
            // panel canvas for the gifts button.
            _layout.InitializeGiftCenterButton();
        }

        private async void InitializeFriendsPanelController()
        {
            // With social interaction off, no friends panel is created and nothing is preloaded.
            if (!_bingoSocialNetworkSettings.IsSocialInteractionFeatureActive)
            {
                return;
            }
            
            bool preloadSuccess = true;

            // Preloading happens only when the relations feature is active; otherwise
            // preloadSuccess stays true and the panel is created without it. The new friends
            // center flag picks which checkpoint is preloaded.
            if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                Checkpoints checkpoints = _bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled ?
                    Checkpoints.FriendsCenterFeature : Checkpoints.RelationsFeature;

                preloadSuccess = await _preloadResourcesCommand.ExecuteAsync(checkpoints, ViewContext, StopToken);
            }
            
            if (!preloadSuccess)
            {
                return;
            }

            OperationResult<MapFriendsPanelController> mapFriendsPanelControllerOp =
                await _createControllerCommand.CreateControllerAsync<MapFriendsPanelController>(
                    null, ViewContext, _layout.SidePanelCanvas, null, StopToken);

            if (!mapFriendsPanelControllerOp.IsCompleted)
            {
                return;
            }

            _mapFriendsPanelController = mapFriendsPanelControllerOp.Result;
            AddController(_mapFriendsPanelController);
        }

        private async void InitializeTeamsController()
        {
            if (!_teamsSettings.IsFeatureActive)
            {
                return;
            }

            // The teams badge and the friends panel both go on the side panel canvas, alongside
            // the side panel controller built in OnInitialize.
            OperationResult<MapTeamsBadgeController> teamsControllerOp =
                await _createControllerCommand.CreateControllerAsync<MapTeamsBadgeController>(
                    null, ViewContext, _layout.SidePanelCanvas, null, StopToken);

            if (!teamsControllerOp.IsCompleted)
            {
                return;
            }

            AddController(teamsControllerOp.Result);
        }

        private async void InitializeProcessRoundResultController()
        {
            if (!_roundProcessingSettings.NewRoundProcessingEnabled)
            {
                return;
            }

            // Unlike the other children, this one is created on this controller's own Canvas
            // rather than on a layout canvas.
            OperationResult<ProcessRoundResultController> processRoundResultControllerOp =
                await _createControllerCommand.CreateControllerAsync<ProcessRoundResultController>(
                    null, ViewContext, Canvas, null, StopToken);

            if (!processRoundResultControllerOp.IsCompleted)
            {
                return;
            }

            AddController(processRoundResultControllerOp.Result);
        }

        private void InitializeTopPanel()
        {
            TopPanelController.Parameters topPanelParameters =
                new TopPanelController.Parameters(new TopPanelAppearanceConfiguration(true, true));

            _topPanelController = _controllerFactory.CreateEx<TopPanelController, TopPanelController.Parameters>(
                    topPanelParameters)
                .WithContext(ViewContext)
                .WithCanvas(_layout.TopPanelCanvas)
                .BuildBase();

            AddController(_topPanelController);

            // The coins widget controller is added under the top panel controller, not this one,
            // and is built without its own context or canvas.
            if (_faceliftSettings.IsTurnOffCoinsWidgetFeatureActive)
            {
                ControllerBase turnOffCoinsWidgetFeatureController = _controllerFactory
                    .CreateEx<Facelift.Hud.TurnOffCoinsWidgetFeatureController>()
                    .BuildBase();

                _topPanelController.AddController(turnOffCoinsWidgetFeatureController);
            }
        }

        private void InitializeSidePanel()
        {
            ControllerBase sidePanelController = _controllerFactory.CreateEx<MapSidePanelController, Parameters>(
                    Parameters.Default)
                .WithContext(ViewContext)
                .WithCanvas(_layout.SidePanelCanvas)
                .BuildBase();

            AddController(sidePanelController);
        }

        private void InitializeTournamentController()
        {
            // The tournament service controller gets a view context but no canvas.
            var tournamentServiceParams = new TournamentServiceController.Parameters(true);

            ControllerBase tournamentsController = _controllerFactory
                .CreateEx<TournamentServiceController, TournamentServiceController.Parameters>(
                    tournamentServiceParams)
                .WithContext(ViewContext)
                .BuildBase();

            AddController(tournamentsController);
        }

        private async void InitializeFeaturedDock()
        {
            bool preloadSuccess = await _preloadResourcesCommand.ExecuteAsync(Checkpoints.FaceliftFeaturedDockPartial,
                ViewContext, StopToken);

            // This is checked right after the preload await, so a stop during preloading ends the
            // method before the preload result is considered.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }
            
            if (!preloadSuccess)
            {
                return;
            }

            var featuredDockControllerParameters = new FeaturedDockControllerParameters(CityType.Facelift);

            // No canvas is passed. The dock gets the layout's featured dock view context, which
            // the layout bound to the featured dock canvas, instead of this controller's
            // ViewContext.
            OperationResult<FeaturedDocksController> featuredDocksController =
                await _createControllerCommand.CreateControllerAsync<FeaturedDocksController,
                    FeaturedDockControllerParameters>(featuredDockControllerParameters, null,
                    _layout.FeaturedDockViewContext, null, null, StopToken);

            if (!featuredDocksController.IsCompleted)
            {
                return;
            }

            AddController(featuredDocksController.Result);
        }
    }
}
