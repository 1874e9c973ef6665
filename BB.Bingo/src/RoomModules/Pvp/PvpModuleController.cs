/*
 * Drives the PvP module inside a bingo room: it loads the module config and asset bundles, then
 * shows or hides a pre-round balance widget around each round. Buying cards hides the widgets and
 * starts accepting round-result messages. The start of the round summary stops accepting them and
 * shows the balance widget again, unless the game data has expired. A round result is kept in the
 * info provider only when its round id matches the current session round. The balance widget
 * competes for a priority slot that is registered in OnInitialize and released in OnDispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.Pvp.BuyCardIndicator;
using BB.Bingo.RoomModules.Pvp.Common;
using BB.Bingo.RoomModules.Pvp.Common.Models;
using BB.Bingo.RoomModules.Pvp.PreRound;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using Ioc;
using XLog;

namespace BB.Bingo.RoomModules.Pvp
{
    internal class PvpModuleController : ModuleControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("PvpModuleController");

        private readonly IPvpRoomEventAggregator _pvpRoomEventAggregator;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly IPvpPathResolver _pvpPathResolver;
        private readonly IPvpInfoProvider _infoProvider;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

        /// <summary>
        /// Slot in the rack's top-right badge area; created in OnInitialize, checked before the
        /// balance widget is shown and unregistered in OnDispose.
        /// </summary>
        private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _balanceWidgetPriorityItem;
        /// <summary>
        /// Child controllers currently on screen, or null while the matching widget is hidden.
        /// </summary>
        private PvpBuyCardIndicatorController _buyCardIndicatorController;
        private PvpPreRoundBalanceWidgetController _balanceWidgetController;

        public PvpModuleController(IPvpRoomEventAggregator pvpRoomEventAggregator,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IPvpPathResolver pvpPathResolver,
            IPvpInfoProvider infoProvider,
            IResourceConfigLoader resourceConfigLoader,
            IBingoRoomPriorityService bingoRoomPriorityService,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView roomLayoutView,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _pvpRoomEventAggregator = pvpRoomEventAggregator;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _pvpPathResolver = pvpPathResolver;
            _infoProvider = infoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _createControllerCommand = createControllerCommand;
            _roomLayoutView = roomLayoutView;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

            // Built once per controller; the optional bundle ids come from the path resolver, so
            // asset loading covers those bundles as well as the module's own id.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id)
                .WithOptionalBundles(pvpPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override Boolean HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registers this module under the Pvp priority in the named slot; the balance widget
            // is created only while this item is the top priority there.
            _balanceWidgetPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<SelectBundlesRackRightTopBadgePriority>(
                    "PurchaseBundlesRackRightTop",
                    SelectBundlesRackRightTopBadgePriority.Pvp, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Cancellation is checked after each await, so a stopped load never stores config or
            // starts downloading assets.
            if (token.IsCancellationRequested)
                return;


            // Falls back to PvpConfigModel.Default when no config can be loaded, so SetConfig
            // always receives a model.
            var config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_pvpPathResolver.ResolveConfigPath(),
                PvpConfigModel.Default, token);

            if (token.IsCancellationRequested)
                return;
            // Config is stored before the assets load, so code that reads the info provider during
            // or after asset loading already sees it.
            _infoProvider.SetConfig(config);
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _pvpRoomEventAggregator.RoundResultMessageReceived += OnRoundResultRewardsReceived;

            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
        }

        protected override void OnStop()
        {
            _pvpRoomEventAggregator.RoundResultMessageReceived -= OnRoundResultRewardsReceived;

            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);

            _pvpRoomEventAggregator.RoundResultMessageReceived -= OnRoundResultRewardsReceived;

            // Removes both child widgets and disposes the presenter, so no PvP widget stays on
            // screen after the module stops.
            DeactivateBuyCardIndicatorBadge();
            DeactivateBalanceWidget();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_balanceWidgetPriorityItem);
        }

        /// <summary>
        /// Stops listening for round results until the next card purchase subscribes again. Then it
        /// brings back the balance widget, unless the PvP game data is marked expired.
        /// </summary>
        private void OnRoundCompleted()
        {
            _pvpRoomEventAggregator.RoundResultMessageReceived -= OnRoundResultRewardsReceived;

            if (!_infoProvider.GameData.IsExpired)
            {
                ActivateBalanceWidget();
            }
        }

        /// <summary>
        /// Starts listening for round results and hides both widgets for the round the cards were
        /// bought for.
        /// </summary>
        private void OnCardsBought(Int32 cardsCount)
        {
            _pvpRoomEventAggregator.RoundResultMessageReceived += OnRoundResultRewardsReceived;
            DeactivateBuyCardIndicatorBadge();
            DeactivateBalanceWidget();
        }

        private void OnRoundResultRewardsReceived(PvpRoundRewardsModel rewardsModel)
        {
            Log.Info($"OnRoundResultRewardsReceived, roundId: {rewardsModel.RoundId}");
            // Results for any other round are only logged; for example, a result with RoundId 41
            // is dropped while the session is on round 42.
            if (_bingoSession.Round.Id == rewardsModel.RoundId)
            {
                _infoProvider.SetLastRoundModel(rewardsModel);
            }
        }

        protected override Boolean HandleEvent(IEvent e)
        {
            // Activation of the room basis shows the balance widget; returning true reports the
            // event as handled, and the base class is not consulted.
            if (e is RoomBasisWasActivated)
            {
                ActivateBalanceWidget();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Places the buy-card indicator in the PvP placeholder over the card selection rack of the
        /// purchase bundles view.
        /// </summary>
        private void ActivateBuyCardIndicatorBadge()
        {
            var overHeader = _roomLayoutView.GetPurchaseBundlesView()
                .GetOverCardSelectionRackPlaceholder(BingoRoomPlaceholderId.PvpModule);

            _buyCardIndicatorController =
                _createControllerCommand.CreateAndAddController<PvpBuyCardIndicatorController>(this, null, ViewContext,
                    overHeader);
        }

        private async void ActivateBalanceWidget()
        {
            // Nothing happens unless the Pvp item holds the top priority in its slot.
            if (_bingoRoomPriorityService.IsTopPriority(_balanceWidgetPriorityItem))
            {
                // The controller can stop or die while this await is pending, so the presenter
                // state and IsControllerDead are both checked again afterwards.
                await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);

                if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
                    return;

                // Any earlier widget controller is removed first, so repeated activations (room
                // activation followed by a round summary) leave only one widget.
                this.RemoveIfNotNull(_balanceWidgetController, true);
                // The widget is created as a child of this controller and placed in the
                // presenter's placeholder, which is read only after initialization has succeeded.
                _balanceWidgetController =
                    _createControllerCommand.CreateAndAddController<PvpPreRoundBalanceWidgetController>(this,
                        null, ViewContext, _preGameRackEventWidgetWrapPresenter.Placeholder);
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

            // Because the presenter is disposed here, the next ActivateBalanceWidget initializes
            // it again before it uses its placeholder.
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }
    }
}
