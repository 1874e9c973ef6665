/*
 * Runs the obstacle trail room module: it loads the module's asset bundles and config, registers a
 * round badge priority item, and reacts to room events by creating or removing child controllers.
 * The constructor builds the asset loader. OnLoadAsync loads the assets and then the config into
 * the shared info provider. OnInitialize registers the priority item that OnBingoCardsLoaded
 * checks and OnDispose releases. Round summary completion, purchase tutorial completion and room
 * activation create the pre-round progress and mode controllers together under one linked
 * cancellation source, while user round start, tutorial start and round summary start cancel that
 * creation and remove them.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress;
using BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using Core.Events;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne.Utils.System.Extensions;

namespace BB.Bingo.RoomModules.ObstacleTrail
{
    [UsedImplicitly, ControllerGroup(ControllerGroup.HighLevelGameplay)]
    internal class ObstacleTrailModuleController : ModuleControllerBase
    {
        private readonly ILoader                                 _moduleAssetsLoader;
        private readonly IObstacleTrailInfoProvider              _obstacleTrailInfoProvider;
        private readonly IObstacleTrailPathResolver              _obstacleTrailPathResolver;
        private readonly IResourceConfigLoader                   _resourceConfigLoader;
        private readonly IBingoRoomLayoutView                    _bingoRoomLayoutView;
        private readonly IBffModuleInfoProvider                  _bffModuleInfoProvider;
        private readonly BingoEventAggregator                    _bingoEventAggregator;
        private readonly ICreateControllerCommand                _createControllerCommand;
        private readonly IBingoRoomPriorityService               _bingoRoomPriorityService;
        /// <summary>
        /// Holds a value only while ActivatePreRoundControllers is awaiting creation, so
        /// DeactivatePreRoundControllers can cancel an in-flight creation; it is reset to null once
        /// creation ends.
        /// </summary>
        private          CancellationTokenSource                 _createPreRoundControllersTokenSource;
        private          ObstacleTrailRoundFeatureBarController  _roundFeatureBarController;
        /// <summary>
        /// Created in OnInitialize, tested in OnBingoCardsLoaded to decide whether the feature bar
        /// appears, and unregistered in OnDispose.
        /// </summary>
        private          ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;
        private          ObstacleTrailPreRoundProgressController _preRoundProgressController;
        private          ObstacleTrailPreRoundModeController     _preRoundModeController;

        public ObstacleTrailModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
                                             IObstacleTrailInfoProvider obstacleTrailInfoProvider,
                                             IObstacleTrailPathResolver obstacleTrailPathResolver,
                                             IResourceConfigLoader resourceConfigLoader,
                                             IBingoRoomLayoutView bingoRoomLayoutView,
                                             IBffModuleInfoProvider bffModuleInfoProvider,
                                             BingoEventAggregator bingoEventAggregator,
                                             ICreateControllerCommand createControllerCommand,
                                             IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _obstacleTrailInfoProvider = obstacleTrailInfoProvider;
            _obstacleTrailPathResolver = obstacleTrailPathResolver;
            _resourceConfigLoader      = resourceConfigLoader;
            _bingoRoomLayoutView       = bingoRoomLayoutView;
            _bffModuleInfoProvider     = bffModuleInfoProvider;
            _bingoEventAggregator      = bingoEventAggregator;
            _createControllerCommand   = createControllerCommand;
            _bingoRoomPriorityService  = bingoRoomPriorityService;

            // The loader is scoped to this module's id plus the optional bundles the path resolver
            // reports, and is built once here so OnLoadAsync only has to run it.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                                  .ForModule(obstacleTrailInfoProvider.Id)
                                  .WithOptionalBundles(obstacleTrailPathResolver.GetOptionalBundleIds())
                                  .Build();
        }

        public override bool HasFastInitialization => true;

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Cancellation is checked after each await so a stop during the base load skips asset
            // loading, and a stop during asset loading skips config resolution.
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
                return;

            // ObstacleTrailConfig.Default is passed as the fallback value, and the result is
            // written to the shared info provider for other obstacle trail code to read.
            _obstacleTrailInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_obstacleTrailPathResolver.ResolveConfigPath(),
                                                                                                    ObstacleTrailConfig.Default,
                                                                                                    token);
        }

        protected override void OnInitialize()
        {
            // Registers under the "RoundBadge" key with the ObstacleTrail priority, so it competes
            // with other items registered for the same badge slot.
            _roundBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.ObstacleTrail, true);
        }

        protected override void OnStart()
        {
            // RoundSummary.Started gets two handlers below, one removing the feature bar and one
            // removing the pre-round controllers, so a summary start clears both.
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(ActivatePreRoundControllers);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(ActivatePreRoundControllers);
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(DeactivatePreRoundControllers);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(DeactivatePreRoundControllers);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(DeactivatePreRoundControllers);
        }

        protected override void OnStop()
        {
            // Each unsubscribe must mirror a subscribe in OnStart with the same handler, or a
            // stopped module would keep reacting to room events.
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(ActivatePreRoundControllers);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(ActivatePreRoundControllers);
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(DeactivatePreRoundControllers);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(DeactivatePreRoundControllers);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(DeactivatePreRoundControllers);
            // Only the feature bar is removed directly here; pre-round creation is linked to
            // StopToken, so cancelling that token also cancels any pending creation.
            DeactivateRoundFeatureBar();
        }

        protected override void OnDispose()
        {
            // Releases the item registered in OnInitialize so it no longer competes for the badge
            // slot.
            _bingoRoomPriorityService.UnregisterItem(_roundBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Room activation shows the pre-round controllers; returning true marks the event
            // handled, so only other events reach the base handler.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundControllers();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // The feature bar is created only when this module's badge item currently wins
            // priority; otherwise nothing is shown for these cards.
            if (_bingoRoomPriorityService.IsTopPriority(_roundBadgePriorityItem))
            {
                // The bar receives the loaded cards as parameters and is added as a child of this
                // controller under its canvas.
                _roundFeatureBarController = _createControllerCommand.CreateAndAddController<ObstacleTrailRoundFeatureBarController,
                    ObstacleTrailRoundFeatureBarController.Parameters>(
                    this,
                    new ObstacleTrailRoundFeatureBarController.Parameters(cards),
                    null,
                    ViewContext,
                    Canvas);
            }
        }

        /// <summary>
        /// async void because it is an event handler with no caller to await it. It returns at once
        /// while the tutorial is in progress, and the tutorial-completed event runs it again later.
        /// </summary>
        private async void ActivatePreRoundControllers()
        {
            if (_bffModuleInfoProvider.IsTutorialInProgress)
                return;

            // The linked source is stored in the field so a deactivation during creation can
            // cancel it; the using block disposes it once both creations have ended.
            using (_createPreRoundControllersTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                // Both controllers are created concurrently, and the field stays set until both
                // have finished.
                await Task.WhenAll(ActivatePreRoundProgressWidgetAsync(_createPreRoundControllersTokenSource.Token),
                                   ActivatePreRoundModeControllerAsync(_createPreRoundControllersTokenSource.Token));
            }

            _createPreRoundControllersTokenSource = null;
        }

        private async Task ActivatePreRoundProgressWidgetAsync(CancellationToken token)
        {
            var result = await _createControllerCommand.CreateControllerAsync<ObstacleTrailPreRoundProgressController>(null,
                                                                                                                        ViewContext,
                                                                                                                        _bingoRoomLayoutView.OverRoomMidPlaceholder,
                                                                                                                        cancellationToken: token);

            // The result is kept only if creation completed and was not cancelled meanwhile. Any
            // earlier instance is removed first, so repeated activations (for example summary
            // completion followed by tutorial completion) leave one widget, not two.
            if (result.IsCompleted && !token.IsCancellationRequested)
            {
                this.RemoveIfNotNull(_preRoundProgressController);
                _preRoundProgressController = result.Result;
                AddController(_preRoundProgressController);
            }
        }

        private async Task ActivatePreRoundModeControllerAsync(CancellationToken token)
        {
            var result = await _createControllerCommand.CreateControllerAsync<ObstacleTrailPreRoundModeController>(null,
                                                                                                                   ViewContext,
                                                                                                                   _bingoRoomLayoutView.OverRoomMidPlaceholder,
                                                                                                                   cancellationToken: token);

            // Same rule as the progress widget: drop cancelled or late results and replace any
            // earlier instance rather than stacking a second one.
            if (result.IsCompleted && !token.IsCancellationRequested)
            {
                this.RemoveIfNotNull(_preRoundModeController);
                _preRoundModeController = result.Result;
                AddController(_preRoundModeController);
            }
        }

        private void DeactivatePreRoundControllers()
        {
            // Cancelling first means a creation that finishes after this call fails the token
            // check and is not added. Clearing the fields afterwards makes repeat calls no-ops.
            _createPreRoundControllersTokenSource?.Cancel();
            this.RemoveIfNotNull(_preRoundProgressController);
            _preRoundProgressController = null;
            this.RemoveIfNotNull(_preRoundModeController);
            _preRoundModeController = null;
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundFeatureBar();
        }

        /// <summary>
        /// Shared by round summary start and OnStop; nulling the field makes a second call
        /// harmless.
        /// </summary>
        private void DeactivateRoundFeatureBar()
        {
            this.RemoveIfNotNull(_roundFeatureBarController);
            _roundFeatureBarController = null;
        }
    }
}
