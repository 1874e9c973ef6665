/*
 * Drives the StoryTrail module through the controller lifecycle. The constructor builds a module
 * assets loader for the module's id, with the path resolver as its bundles container.
 * Initialization claims a round badge priority slot and adds the mini game step to the room start
 * flow. Loading fetches the assets and then the config into the info provider. While the
 * controller is started, four room events switch the pre-round widget and the round feature bar on
 * and off. The widget also appears when the room basis activates. Disposal removes both
 * controllers and gives back the priority slot.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.Minigame.Common;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame;
using BB.Bingo.RoomModules.StoryTrail.PreRound;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.StoryTrail
{
    /// <summary>
    /// Module entry point: loads the story trail's assets and config, shows the pre-round progress
    /// widget between rounds and the round feature bar over the round's cards while a round runs;
    /// a mini game the server's modules hold as the room opens plays in the room's start flow.
    /// </summary>
    internal class StoryTrailModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IStoryTrailPathResolver _pathResolver;
        private readonly IStoryTrailInfoProvider _infoProvider;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IShowBingoMiniGameCommand _showBingoMiniGameCommand;
        private readonly IStoryTrailMiniGameFactory _miniGameFactory;

        /// <summary>
        /// Null whenever the widget is not shown.
        /// </summary>
        private StoryTrailPreRoundProgressWidgetController _preRoundWidgetController;
        /// <summary>
        /// Null whenever no feature bar is shown.
        /// </summary>
        private StoryTrailRoundFeatureBarController _roundFeatureBarController;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose; it decides whether the feature
        /// bar may show.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;

        public StoryTrailModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IResourceConfigLoader resourceConfigLoader,
            IStoryTrailPathResolver pathResolver,
            IStoryTrailInfoProvider infoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IShowBingoMiniGameCommand showBingoMiniGameCommand,
            IStoryTrailMiniGameFactory miniGameFactory)
        {
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _showBingoMiniGameCommand = showBingoMiniGameCommand;
            _miniGameFactory = miniGameFactory;
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _infoProvider = infoProvider;
            // The assets loader is bound to this module's id and resolves its bundles through the
            // path resolver.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id)
                .WithBundlesContainer(pathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registered under the "RoundBadge" key with the StoryTrail priority.
            _roundBadgePriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.StoryTrail, true);
            // The mini game step runs within the room start flow at the ShowStoryTrailMiniGame
            // step priority.
            _bingoRoomFlowBuilder.RoomStartFlowBuilder.WithTask(StartMiniGameAsync, RoomShowFlowStepPriority.ShowStoryTrailMiniGame);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // Each stage returns early on cancellation, and the config is then left unset.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            // A failed or cancelled config load falls back to the default config.
            var configResult = await _resourceConfigLoader.GetConfigAsync<StoryTrailConfig>(_pathResolver.ResolveConfigPath(), token);
            // The config is stored on the shared info provider, where StoryTrailWorldViewFactory
            // reads it.
            _infoProvider.Config = configResult.IsCompleted ? configResult.Result : StoryTrailConfig.Default;
        }

        protected override void OnStart()
        {
            // OnStop unsubscribes the same method groups, so the handlers stay active only between
            // start and stop.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
        }

        protected override void OnDispose()
        {
            // Both deactivations are null-safe, so disposal works whether or not either controller
            // is showing.
            DeactivatePreRoundWidget();
            DeactivateRoundFeatureBar();
            _bingoRoomPriorityService.UnregisterItem(_roundBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Room activation shows the widget and marks the event handled, so the base handler
            // never sees it.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundWidget();
                return true;
            }

            return base.HandleEvent(e);
        }

        private async Task StartMiniGameAsync(BingoRoomFlowContext flowContext, CancellationToken token)
        {
            // Without an active mini game, the room start flow moves on at once.
            if (!_infoProvider.IsMiniGameActive)
            {
                return;
            }

            try
            {
                // Passing true marks this as the room-start mini game; the factory also requires
                // the feature to be active.
                var createResult = await _miniGameFactory.CreateMiniGameAsync(true, flowContext.ResponsibleController, token);
                if (createResult.IsCancelled)
                {
                    return;
                }

                // The using statement disposes the externally owned mini game after the show
                // command finishes or throws.
                using var miniGame = createResult.Result;
                await _showBingoMiniGameCommand.ExecuteAsync(miniGame, ViewContext, token);
            }
            catch (BingoGameException e)
            {
                // A BingoGameException is reported as a room error instead of escaping into the
                // start flow; other exceptions still propagate.
                _bingoEventAggregator.Room.RoomError.Raise(e);
            }
        }

        private void OnUserRoundStarting() => DeactivatePreRoundWidget();

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // Another feature's round badge may hold the slot; then no bar is shown this round.
            if (!_bingoRoomPriorityService.IsTopPriority(_roundBadgePriorityItem))
                return;

            // The bar is placed on this controller's Canvas and receives the cards of the round
            // that is starting.
            _roundFeatureBarController = _createControllerCommand
                .CreateAndAddController<StoryTrailRoundFeatureBarController, StoryTrailRoundFeatureBarController.Parameters>(
                    parentController: this,
                    parameters: new StoryTrailRoundFeatureBarController.Parameters(cards),
                    viewContext: ViewContext,
                    parentNode: Canvas);
        }

        /// <summary>
        /// The bar is removed as soon as the round summary begins.
        /// </summary>
        private void OnRoundSummaryStarted() => DeactivateRoundFeatureBar();

        /// <summary>
        /// The widget comes back once the round summary ends.
        /// </summary>
        private void OnRoundSummaryCompleted() => ActivatePreRoundWidget();

        private void ActivatePreRoundWidget()
        {
            // Deactivating first means repeated activations, such as room activation followed by a
            // summary, never leave two widgets.
            DeactivatePreRoundWidget();
            _preRoundWidgetController = _createControllerCommand
                .CreateAndAddController<StoryTrailPreRoundProgressWidgetController>(this, null, ViewContext,
                    _bingoRoomLayoutView.OverRoomMidPlaceholder);
        }

        private void DeactivatePreRoundWidget()
        {
            // The field is cleared afterwards, so a second call does nothing.
            this.RemoveIfNotNull(_preRoundWidgetController);
            _preRoundWidgetController = null;
        }

        private void DeactivateRoundFeatureBar()
        {
            // Same pattern as the widget: remove if present, then clear the field.
            this.RemoveIfNotNull(_roundFeatureBarController);
            _roundFeatureBarController = null;
        }
    }
}
