/*
 * Drives the module through its controller lifecycle. OnInitialize claims the next-tier slot,
 * OnLoadAsync loads assets and then config, OnStart and OnStop pair the room event subscriptions,
 * and OnDispose releases the widget and the slot. The one piece of changing state is the pre-round
 * widget controller. It is created when the room basis activates or a round summary starts, and
 * removed when cards are bought or on dispose. Activation always removes the previous one first.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.CollectionMechanics
{
    /// <summary>
    /// Module entry point: loads the collection assets and config, puts up the collection rack
    /// once the room basis is active (the history rack leaves it to this module then) and shows
    /// the pre-round widget between rounds; a puzzle city's round end takes the puzzle's next-tier step.
    /// </summary>
    internal class CollectionMechanicsModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICollectionMechanicsInfoProvider _collectionMechanicsInfoProvider;
        private readonly ICollectionMechanicsPathResolver _collectionMechanicsPathResolver;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;

        /// <summary>
        /// At most one widget controller exists at a time; the field is null when there is none.
        /// </summary>
        private CollectionMechanicsPreRoundWidgetController _preRoundWidgetController;
        /// <summary>
        /// Set only in puzzle cities, and stays null otherwise, which OnDispose checks.
        /// </summary>
        private ObservablePriorityItem<ShowNextTierPriority> _showNextTierPriorityItem;

        public CollectionMechanicsModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            ICollectionMechanicsInfoProvider collectionMechanicsInfoProvider,
            ICollectionMechanicsPathResolver collectionMechanicsPathResolver,
            IResourceConfigLoader resourceConfigLoader,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoSession bingoSession,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _bingoSession = bingoSession;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _resourceConfigLoader = resourceConfigLoader;
            _collectionMechanicsInfoProvider = collectionMechanicsInfoProvider;
            _collectionMechanicsPathResolver = collectionMechanicsPathResolver;
            // The asset loader is built once, for this module's id, with the path resolver as its
            // bundles container.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(collectionMechanicsInfoProvider.Id)
                .WithBundlesContainer(collectionMechanicsPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // A puzzle city's round end shows the puzzle's next tier (ShowNextTierForPuzzleCommand).
            if (_bingoSession.City.CollectionType == CollectionType.Puzzle)
                _showNextTierPriorityItem = _bingoRoomPriorityService.RegisterItemFor<ShowNextTierPriority>("ShowNextTierPopup", ShowNextTierPriority.Puzzle, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The token is checked after each await, so a cancelled load stops before loading
            // assets or reading the config.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            // The config read from the resolver's path falls back to
            // CollectionMechanicsConfig.Default and is stored on the info provider for the rest of
            // the module.
            _collectionMechanicsInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                _collectionMechanicsPathResolver.ResolveConfigPath(), CollectionMechanicsConfig.Default, token);
        }

        protected override void OnStart()
        {
            // These subscriptions are removed in OnStop with the same handlers, so a start must be
            // paired with a stop.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            // The widget is removed first, then the priority item is unregistered if one was
            // claimed.
            DeactivatePreRoundWidget();
            if (_showNextTierPriorityItem != null)
                _bingoRoomPriorityService.UnregisterItem(_showNextTierPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Both need ViewContext and Canvas, so they come once the room basis is active.
            if (e is RoomBasisWasActivated)
            {
                // Returning true marks the event as handled here, while every other event goes to
                // the base class. The rack controller is not kept in a field; only the widget is
                // tracked.
                _createControllerCommand.CreateAndAddController<CollectionMechanicsRackController>(this, null, ViewContext, Canvas);
                ActivatePreRoundWidget();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Buying cards removes the widget for the round; the card count is ignored.
        /// </summary>
        private void OnCardsBuying(int _) => DeactivatePreRoundWidget();

        private void OnRoundSummaryStarted() => ActivatePreRoundWidget();

        private void ActivatePreRoundWidget()
        {
            // Any current widget is removed first, so basis activation followed by a summary start
            // never leaves two widgets.
            DeactivatePreRoundWidget();
            _preRoundWidgetController = _createControllerCommand
                .CreateAndAddController<CollectionMechanicsPreRoundWidgetController>(this, null, ViewContext, Canvas);
        }

        private void DeactivatePreRoundWidget()
        {
            // Nothing is removed when no widget exists, and clearing the field lets the next
            // activation start fresh.
            this.RemoveIfNotNull(_preRoundWidgetController);
            _preRoundWidgetController = null;
        }
    }
}
