/*
 * Drives the PickCrab room module's two pre-round widgets: a badge over the card selection rack
 * and a balance widget. Both appear when the room basis is activated and again when a round
 * summary starts, unless the event has expired. Both are removed when cards are bought or the
 * controller stops. The balance widget is gated by a priority item registered in OnInitialize and
 * unregistered in OnDispose. It is therefore created only while PickCrab holds top priority for
 * the rack's right-top badge slot. Module assets are loaded through a loader built in the
 * constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.PickCrab.BuyCardIndicator;
using BB.Bingo.RoomModules.PickCrab.Common;
using BB.Bingo.RoomModules.PickCrab.PreRound;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Commands;
using BB.Controllers;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab
{
    internal class PickCrabModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IPickCrabInfoProvider _pickCrabInfoProvider;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IPickCrabDataUpdater _pickCrabDataUpdater;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;
        
        /// <summary>
        /// Both child controllers are null while their widget is not shown; the Deactivate methods
        /// reset them to null.
        /// </summary>
        private PickCrabBuyCardIndicatorController _buyCardIndicatorController;
        private PickCrabPreRoundBalanceWidgetController _balanceWidgetController;

        /// <summary>
        /// Handle for PickCrab's claim on the rack's right-top badge slot; it is tested in
        /// ActivateBalanceWidget and released in OnDispose.
        /// </summary>
        private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _balanceWidgetPriorityItem;

        public PickCrabModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IPickCrabPathResolver pickCrabPathResolver,
            IPickCrabInfoProvider pickCrabInfoProvider,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView roomLayoutView,
            BingoEventAggregator eventAggregator,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IPickCrabDataUpdater pickCrabDataUpdater,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _pickCrabInfoProvider = pickCrabInfoProvider;
            _createControllerCommand = createControllerCommand;
            _roomLayoutView = roomLayoutView;
            _eventAggregator = eventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _pickCrabDataUpdater = pickCrabDataUpdater;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

            // The loader is built from the module's id plus the optional bundle ids reported by
            // the path resolver, and is used later in OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(pickCrabInfoProvider.Id)
                .WithOptionalBundles(pickCrabPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
            // Registers PickCrab for the "PurchaseBundlesRackRightTop" slot at the PickCrab
            // priority level; the balance widget depends on this item being top priority.
            _balanceWidgetPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<SelectBundlesRackRightTopBadgePriority>("PurchaseBundlesRackRightTop",
                    SelectBundlesRackRightTopBadgePriority.PickCrab, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // The base load has to finish before module assets are loaded; if cancellation arrived
            // meanwhile, asset loading is skipped.
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);

            // Tears down both widgets so nothing stays on screen once the event subscriptions are
            // gone.
            DeactivateBuyCardIndicatorBadge();
            DeactivateBalanceWidget();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem<SelectBundlesRackRightTopBadgePriority>(_balanceWidgetPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                // Builds the updater's context from the current info and round models; a missing
                // end date becomes the default value of its type.
                _pickCrabDataUpdater.SetupContext(new PickCrabBadgeDataModel(
                    _pickCrabInfoProvider.InfoModel.Id,
                    _pickCrabInfoProvider.InfoModel.ThemeName,
                    _pickCrabInfoProvider.InfoModel.EndDateTime ?? default,
                    _pickCrabInfoProvider.RoundModel.CurrentSymbolsBalance));

                ActivateBuyCardIndicatorBadge();
                ActivateBalanceWidget();

                // Returning true marks the event as handled, so the base handler is not called for
                // it.
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnRoundCompleted()
        {
            // Once the event has expired, the widgets are not shown again after a round.
            if (!_pickCrabInfoProvider.InfoModel.IsExpired)
            {
                ActivateBuyCardIndicatorBadge();
                ActivateBalanceWidget();
            }
        }

        /// <summary>
        /// The bought-card count is ignored; any purchase hides both widgets.
        /// </summary>
        private void OnCardsBought(int _)
        {
            DeactivateBuyCardIndicatorBadge();
            DeactivateBalanceWidget();
        }

        private void ActivateBuyCardIndicatorBadge()
        {
            // Removing any existing badge first keeps at most one indicator controller alive when
            // activation repeats, for example on activation and then after each round.
            DeactivateBuyCardIndicatorBadge();
            _buyCardIndicatorController = _createControllerCommand
                .CreateAndAddController<PickCrabBuyCardIndicatorController>(this, viewContext: ViewContext,
                    parent: _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0));
        }

        /// <summary>
        /// Creates the balance widget only when PickCrab's priority item is top for the badge slot;
        /// otherwise it does nothing.
        /// </summary>
        private async void ActivateBalanceWidget()
        {
            if (_bingoRoomPriorityService
                .IsTopPriority<SelectBundlesRackRightTopBadgePriority>(_balanceWidgetPriorityItem))
            {
                // The presenter must be initialized to supply a placeholder. The await can outlast
                // the controller, which is why both conditions are checked before any widget is
                // created.
                await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
                
                if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
                    return;
                
                // Removes any earlier widget so that repeated activations do not stack controllers
                // under the placeholder.
                this.RemoveIfNotNull(_balanceWidgetController, true);
                _balanceWidgetController = _createControllerCommand
                    .CreateAndAddController<PickCrabPreRoundBalanceWidgetController>(this, viewContext: ViewContext,
                        parent: _preGameRackEventWidgetWrapPresenter.Placeholder);
            }
        }

        private void DeactivateBuyCardIndicatorBadge()
        {
            this.RemoveIfNotNull(_buyCardIndicatorController, true);
            _buyCardIndicatorController = null;
        }

        private void DeactivateBalanceWidget()
        {
            this.RemoveIfNotNull(_balanceWidgetController, true);
            _balanceWidgetController = null;
            
            // The wrap presenter is disposed together with the widget; ActivateBalanceWidget
            // initializes it again before reuse.
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }
    }
}
