/*
 * Drives the scratch-cards UI inside a bingo room through the controller lifecycle. Initialization
 * claims a slot in the room priority service, loading fetches the module's asset bundles, and
 * starting subscribes to card buying, user round start and round summary start. Room activation,
 * or a round summary while the model is not expired, shows the buy-cards indicator badge plus
 * either the event start badge or the pre-round top widget. Buying cards claims mod rewards and
 * removes both badges, and the user round starting removes the top widget. Stop unsubscribes and
 * removes the badges, and Dispose releases the priority slot.
 */
using System;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.ScratchCards.BuyCardsScreen.IndicatorBadge;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget;
using BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ScratchCards
{
    internal class ScratchCardsModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IScratchCardsInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

        /// <summary>
        /// These fields hold the child controllers currently shown. Each is null when nothing of
        /// that kind is shown, which DeactivateController treats as nothing to remove.
        /// </summary>
        private ScratchCardsBuyCardIndicatorController _buyCardIndicatorController;
        private ControllerBase _startBadgeController;
        private ControllerBase _topWidgetController;
        /// <summary>
        /// This priority item is registered in OnInitialize and unregistered in OnDispose.
        /// AddStartMiniGameController creates its widget only while this item is top priority.
        /// </summary>
        private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _startMiniGameBadgePriorityItem;

        public ScratchCardsModuleController(
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView roomLayoutView,
            IBingoRoomPriorityService bingoRoomPriorityService,
            BingoEventAggregator eventAggregator,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IScratchCardsInfoProvider infoProvider,
            IScratchCardsPathResolver pathResolver,
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _createControllerCommand = createControllerCommand;
            _roomLayoutView = roomLayoutView;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _eventAggregator = eventAggregator;
            _infoProvider = infoProvider;
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;
            // The loader is tied to this module's Id and to the path resolver's bundles; it is
            // only run in OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id).WithBundlesContainer(pathResolver).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The slot is registered once per controller, and it is compared with other
            // registrants in the same group each time the start widget is about to be shown.
            _startMiniGameBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<SelectBundlesRackRightTopBadgePriority>("PurchaseBundlesRackRightTop", SelectBundlesRackRightTopBadgePriority.ScratchCards, true);
        }

        protected override async System.Threading.Tasks.Task OnLoadAsync(System.Threading.CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // A cancelled load returns before the asset download starts, so no bundles are fetched
            // for a controller that is shutting down.
            if (token.IsCancellationRequested) return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            // Stopping removes the start badge, which also disposes the event widget presenter,
            // and the indicator badge. The top widget is left for OnUserRoundStarting to remove.
            DeactivateStartMiniGameController();
            DeactivateIndicatorBadge();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_startMiniGameBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // On room activation the badges are shown without the expiry check that
            // OnRoundSummaryStarted applies. Returning true marks the event as handled, so the
            // base handler does not receive it.
            if (e is RoomBasisWasActivated)
            {
                ActivateIndicatorBadge();
                AddStartMiniGameController();
                return true;
            }
            
            return base.HandleEvent(e);
        }

        private void OnRoundSummaryStarted()
        {
            // When the model has expired, nothing is shown for this round summary.
            if (!_infoProvider.InfoModel.IsExpired)
            {
                ActivateIndicatorBadge();
                AddStartMiniGameController();
            }
        }

        private void OnCardsBought(int count)
        {
            // Mod rewards are claimed first, and only then are the start badge and indicator badge
            // removed.
            _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.TINY_GAME_CLAIM);
            DeactivateStartMiniGameController();
            DeactivateIndicatorBadge();
        }

        private void OnUserRoundStarting()
        {
            DeactivateTopWidgetController();
        }

        private void ActivateIndicatorBadge()
        {
            // Each call removes any earlier controller before creating a new one, so only one
            // is shown and DeactivateIndicatorBadge removes it.
            DeactivateIndicatorBadge();
            _buyCardIndicatorController = _createControllerCommand.CreateAndAddController<ScratchCardsBuyCardIndicatorController>(this, null,
                                                                                                                                 ViewContext,
                                                                                                                                 _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0));
        }

        private void DeactivateIndicatorBadge()
        {
            DeactivateController(_buyCardIndicatorController);
            _buyCardIndicatorController = null;
        }

        /// <summary>
        /// This method is async void, so callers do not wait for it. The controller can therefore
        /// stop while InitializeAsync is still pending.
        /// </summary>
        private async void AddStartMiniGameController()
        {
            // If another registrant in the slot ranks higher, neither the event badge nor the top
            // widget is created.
            if (!_bingoRoomPriorityService.IsTopPriority(_startMiniGameBadgePriorityItem)) return;

            if (_infoProvider.InfoModel.WidgetType == PreRoundWidgetType.EVENT)
            {
                await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
                // Returns if the presenter failed to initialize or this controller died during the
                // await. Otherwise a child would be attached to a controller that is no longer
                // running.
                if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead) return;
                
                // Removes a start badge left over from an earlier call, so repeated activations do
                // not stack badges.
                DeactivateController(_startBadgeController);
                _startBadgeController = _createControllerCommand.CreateAndAddController<ScratchCardsStartMiniGameBadgeController>(this, null,
                                                                                                                                        ViewContext,
                                                                                                                                        _preGameRackEventWidgetWrapPresenter.Placeholder);
            }
            else
            {
                // Any widget type other than EVENT goes over the room's mid placeholder. It stays
                // there until the user's round starts.
                _topWidgetController = _createControllerCommand.CreateAndAddController<ScratchCardsPreRoundTopWidgetController>(this, null,
                                                                                                                                       ViewContext,
                                                                                                                                       _roomLayoutView.OverRoomMidPlaceholder);
            }
        }

        private void DeactivateStartMiniGameController()
        {
            DeactivateController(_startBadgeController);
            _startBadgeController = null;
            // The presenter is disposed together with the start badge, and
            // AddStartMiniGameController initializes it again before the next event badge.
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }
        
        private void DeactivateTopWidgetController()
        {
            DeactivateController(_topWidgetController);
            _topWidgetController = null;
        }

        private void DeactivateController(ControllerBase controller)
        {
            // Accepting null lets every deactivate method run safely when nothing of that kind is
            // shown.
            if (controller == null) return;

            RemoveController(controller, true);
        }
    }
}
