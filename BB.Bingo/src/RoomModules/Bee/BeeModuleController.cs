/*
 * Runs the Bee room module: it loads the module's asset bundles and config, then adds and removes
 * two UI controllers as a bingo round progresses. A pre-round widget is created when the room
 * basis activates and again after each round summary completes, and removed when cards are bought.
 * When cards load, a round feature bar is created only if the Bee round badge holds top priority.
 * It gets the cards and the fast-game boost state read at buying time, and it is removed when the
 * round summary starts. Room event subscriptions span OnStart to OnStop, and dispose unregisters
 * the priority item and removes both controllers.
 */
namespace BB.Bingo.RoomModules.Bee
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Bingo.Common.Interfaces;
    using BB.Bingo.Common.PriorityItemsService;
    using BB.Bingo.Common.Session;
    using BB.Bingo.Room.Common.Events;
    using BB.Bingo.Room.Common.PriorityService;
    using BB.Bingo.Room.Common.PriorityService.PrioritySets;
    using BB.Bingo.Room.Modules.Common;
    using BB.Bingo.RoomBasis.BingoCards.Card;
    using BB.Bingo.RoomModules.Bee.Common;
    using BB.Bingo.RoomModules.Bee.Common.Models;
    using BB.Bingo.RoomModules.Bee.PreRoundWidget;
    using BB.Bingo.RoomModules.Bee.RoundFeatureBar;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Boosts;
    using BB.Features.Boosts.Models;
    using BB.Features.ResourceConfig;

    internal class BeeModuleController : ModuleControllerBase
    {
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IBeePathResolver _pathResolver;
        private readonly IBeeInfoProvider _infoProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IBoostsManager _boostsManager;
        private readonly IBingoSession _bingoSession;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Set in OnInitialize and compared against other registered round badges to decide whether
        /// this module shows its feature bar.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;
        private BeePreRoundWidgetController _beePreRoundWidgetController;
        private BeeRoundFeatureBarController _roundFeatureBarController;
        /// <summary>
        /// Holds false until the first CardsBuying event, then keeps the boost state from the
        /// latest purchase for the next feature bar.
        /// </summary>
        private bool _isFastModeActive;

        public BeeModuleController(IResourceConfigLoader resourceConfigLoader,
            IBeePathResolver beePathResolver,
            IBeeInfoProvider infoProvider,
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IBoostsManager boostsManager,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoSession bingoSession)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = beePathResolver;
            _infoProvider = infoProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _boostsManager = boostsManager;
            _bingoSession = bingoSession;
            // Built once per controller, scoped to this module's id and to the bundles container
            // given by the path resolver.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id).WithBundlesContainer(beePathResolver).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registers the Bee entry under the shared "RoundBadge" key so IsTopPriority can later
            // rank it against other modules.
            _roundBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Bee, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // Each await is followed by a cancellation check, so a cancelled load skips the
            // remaining steps and leaves the config unset.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            var configOperationResult = await _resourceConfigLoader.GetConfigAsync<BeeConfig>(_pathResolver.ResolveConfigPath(), token);
            // Any config load that did not complete falls back to BeeConfig.Default, so a load
            // that passes both cancellation checks always leaves a config in place.
            _infoProvider.Config = configOperationResult.IsCompleted
                ? configOperationResult.Result
                : BeeConfig.Default;
        }

        protected override void OnStart()
        {
            // Each subscription has a matching Unsubscribe in OnStop with the same method group,
            // so a stopped module gets no round events.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_roundBadgePriorityItem);

            // Removes any controllers still present, for example when disposal happens between
            // cards loading and the round summary starting.
            DeactivatePreRoundWidget();
            DeactivateRoundFeatureBar();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the event as handled here, so the base class never receives
            // RoomBasisWasActivated.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundWidget();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnCardsBuying(int _)
        {
            // Read once per purchase for the current city, so a boost that starts or ends
            // mid-round only affects the next feature bar.
            _isFastModeActive = _boostsManager.IsCityBoostActive(_bingoSession.City.Id, BoostType.FastGameBoost);
            DeactivatePreRoundWidget();
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // When another module's badge outranks Bee, no feature bar is created for this round.
            if (!_bingoRoomPriorityService.IsTopPriority(_roundBadgePriorityItem))
            {
                return;
            }

            ActivateRoundFeatureBar(cards);
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundFeatureBar();
        }

        private void OnRoundSummaryCompleted()
        {
            ActivatePreRoundWidget();
        }

        private void ActivatePreRoundWidget()
        {
            // Each activation removes any earlier widget before creating a new one.
            DeactivatePreRoundWidget();
            _beePreRoundWidgetController = _createControllerCommand.CreateAndAddController<BeePreRoundWidgetController>(this, null, ViewContext, Canvas);
        }

        private void ActivateRoundFeatureBar(IReadOnlyCollection<IBingoCard> cards)
        {
            // Carries the loaded cards and the fast-mode flag captured in OnCardsBuying into the
            // new controller.
            var parameters = new BeeRoundFeatureBarController.Parameters(cards, _isFastModeActive);
            _roundFeatureBarController = _createControllerCommand.CreateAndAddController<BeeRoundFeatureBarController, BeeRoundFeatureBarController.Parameters>(this, parameters, null, ViewContext, Canvas);
        }

        private void DeactivatePreRoundWidget()
        {
            // Clearing the field after removal means a repeated call passes null, which
            // RemoveIfNotNull skips, so deactivation can safely run twice, as in OnDispose.
            this.RemoveIfNotNull(_beePreRoundWidgetController);
            _beePreRoundWidgetController = null;
        }

        private void DeactivateRoundFeatureBar()
        {
            this.RemoveIfNotNull(_roundFeatureBarController);
            _roundFeatureBarController = null;
        }
    }
}
