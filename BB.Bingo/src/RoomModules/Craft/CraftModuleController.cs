/*
 * Drives the Craft module inside a bingo room. It loads the module's asset bundles and, while
 * started, shows two child controllers: a buy-card indicator over the card-selection rack and a
 * start-minigame badge in the pre-game rack widget. Both are shown when RoomBasisWasActivated
 * arrives, and again when a round summary starts while the Craft event is not expired. Both are
 * removed when cards are bought or the controller stops. The badge appears only while this
 * module's priority item is on top for the rack's right-top slot, and that item lives from
 * OnInitialize to OnDispose.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.Craft.BuyCardIndicator;
using BB.Bingo.RoomModules.Craft.Common;
using BB.Bingo.RoomModules.Craft.StartMinigameBadge;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Ioc;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Craft
{
    internal class CraftModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ICraftInfoProvider _craftInfoProvider;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;
        private CraftBuyCardIndicatorController _buyCardIndicatorController;
        private CraftStartMiniGameBadgeController _startMiniGameBadgeController;
        /// <summary>
        /// Priority registration for the shared "PurchaseBundlesRackRightTop" slot; it is checked
        /// each time the badge would be shown.
        /// </summary>
        private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _startMiniGameBadgePriorityItem;

        public CraftModuleController(
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView roomLayoutView,
            BingoEventAggregator eventAggregator,
            IBingoRoomPriorityService bingoRoomPriorityService,
            ICraftInfoProvider craftInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            ICraftPathResolver craftPathResolver,
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _createControllerCommand = createControllerCommand;
            _roomLayoutView = roomLayoutView;
            _eventAggregator = eventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _craftInfoProvider = craftInfoProvider;
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

            // The loader is scoped to this module's id and reads bundles through the Craft path
            // resolver. It is built once here and run in OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(craftInfoProvider.Id)
                .WithBundlesContainer(craftPathResolver).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registers Craft in the right-top badge slot with the Craft priority value.
            // ActivateStartMiniGameController passes the returned item to IsTopPriority.
            _startMiniGameBadgePriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<SelectBundlesRackRightTopBadgePriority>("PurchaseBundlesRackRightTop",
                    SelectBundlesRackRightTopBadgePriority.Craft, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Skips asset loading if cancellation was requested while the base load ran.
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // These subscriptions are paired with the unsubscriptions in OnStop, so a stop
            // followed by a restart does not stack handlers.
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);

            // Stopping tears down both children and also disposes the rack widget presenter.
            DeactivateStartMiniGameController();
            DeactivateIndicatorBadge();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem<SelectBundlesRackRightTopBadgePriority>(_startMiniGameBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Returning true marks the event as handled; every other event goes to the base
                // implementation.
                case RoomBasisWasActivated _:
                    ActivateBuyCardIndicatorBadge();
                    ActivateStartMiniGameController();
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        private void OnRoundCompleted()
        {
            // For an expired event a round summary shows nothing new. Children created earlier are
            // left as they are.
            if (_craftInfoProvider.InfoModel.IsExpired)
                return;

            ActivateBuyCardIndicatorBadge();
            ActivateStartMiniGameController();
        }

        private void OnCardsBought(int a)
        {
            // Claims the BuyCardsCraft mod rewards at purchase time. CraftStatesFactory claims the
            // same reward event when it builds the round summary.
            _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.BuyCardsCraft);
            DeactivateStartMiniGameController();
            DeactivateIndicatorBadge();
        }

        private void ActivateBuyCardIndicatorBadge()
        {
            // Removing first keeps at most one indicator. A second call replaces the first
            // indicator instead of adding another.
            DeactivateIndicatorBadge();
            _buyCardIndicatorController = _createControllerCommand.CreateAndAddController<CraftBuyCardIndicatorController>(this, null,
                ViewContext, _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0));
        }

        /// <summary>
        /// This is async void, so callers return before the badge exists and do not observe its
        /// exceptions. When the priority item is not on top, no badge is created and any existing
        /// one is left alone.
        /// </summary>
        private async void ActivateStartMiniGameController()
        {
            if (_bingoRoomPriorityService.IsTopPriority(_startMiniGameBadgePriorityItem))
            {
                await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);

                // The await can outlast the controller. If it died meanwhile, or the presenter did
                // not initialize, nothing is created.
                if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
                    return;

                // Removes a badge from an earlier activation so that two never coexist, for
                // example when RoomBasisWasActivated and a round summary both arrive.
                this.RemoveIfNotNull(_startMiniGameBadgeController);
                _startMiniGameBadgeController = _createControllerCommand.CreateAndAddController<CraftStartMiniGameBadgeController>(
                    this, null, ViewContext, _preGameRackEventWidgetWrapPresenter.Placeholder);
            }
        }

        private void DeactivateIndicatorBadge()
        {
            this.RemoveIfNotNull(_buyCardIndicatorController);
            _buyCardIndicatorController = null;
        }

        private void DeactivateStartMiniGameController()
        {
            this.RemoveIfNotNull(_startMiniGameBadgeController);
            _startMiniGameBadgeController = null;

            // The presenter is disposed on every deactivation, including from OnStop.
            // ActivateStartMiniGameController initializes it again before the next badge is
            // created.
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }
    }
}
