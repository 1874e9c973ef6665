/*
 * Runs the coloring event inside a bingo room. On load it fetches the module's assets and its
 * config, and it keeps a default config in place if the fetch does not complete. It then shows two
 * child controllers: a buy-card indicator over the card selection rack, and a start-mini-game
 * badge in the pre-game rack widget. Both are created when the room basis activates and again when
 * a round summary starts while the event is not expired. Both are removed when cards are bought or
 * the module stops. The badge is shown only while this module's priority item is on top for the
 * rack's right-top slot.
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
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.Coloring.BuyCardIndicator;
using BB.Bingo.RoomModules.Coloring.Common;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.Room.Round.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.Coloring
{
    /// <summary>
    /// A controller that manages the coloring module in the room.
    /// It loads the coloring config and activates or deactivates the coloring badges.
    /// </summary>
    internal class ColoringModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IColoringInfoProvider _coloringInfoProvider;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IColoringPathResolver _coloringPathResolver;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        /// <summary>
        /// Asset loader scoped to this module's id, built once in the constructor and used by
        /// OnLoadAsync.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

        private ColoringBuyCardIndicatorController _buyCardIndicatorController;
        private ColoringStartMiniGameBadgeController _startMiniGameBadgeController;
        /// <summary>
        /// Priority entry that competes for the rack's right-top badge slot. It is registered in
        /// OnInitialize, checked before the badge is created, and unregistered in OnDispose.
        /// </summary>
        private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _startMiniGameBadgePriorityItem;

        public ColoringModuleController(ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView roomLayoutView,
            BingoEventAggregator eventAggregator,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IColoringInfoProvider coloringInfoProvider,
            IResourceConfigLoader resourceConfigLoader,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IColoringPathResolver coloringPathResolver,
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _createControllerCommand = createControllerCommand;
            _roomLayoutView = roomLayoutView;
            _eventAggregator = eventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _coloringInfoProvider = coloringInfoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _coloringPathResolver = coloringPathResolver;
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

            // The loader is keyed by the coloring provider's Id and uses the path resolver as its
            // bundle container, so assets come from the same place the config path is resolved
            // from.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(coloringInfoProvider.Id)
                .WithBundlesContainer(coloringPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registers under the slot key "PurchaseBundlesRackRightTop" with Coloring priority.
            // The item must exist before ActivateStartMiniGameController can query IsTopPriority.
            _startMiniGameBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<SelectBundlesRackRightTopBadgePriority>(
                "PurchaseBundlesRackRightTop", SelectBundlesRackRightTopBadgePriority.Coloring, true);
        }

        /// <summary>
        /// Each await is followed by a cancellation check that returns early, so a cancelled load
        /// never writes a config.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested) return;

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested) return;

            // Sets the default first, so the provider holds a usable config even if the remote
            // fetch below fails or does not complete.
            _coloringInfoProvider.SetConfig(ColoringConfig.Default);

            var result = await _resourceConfigLoader.GetConfigAsync<ColoringConfig>(_coloringPathResolver.ResolveConfigPath(), token);
            if (token.IsCancellationRequested) return;

            // Only a completed result replaces the default. Any other outcome leaves
            // ColoringConfig.Default in place.
            if (result.IsCompleted)
            {
                _coloringInfoProvider.SetConfig(result.Result);
            }
        }

        protected override void OnStart()
        {
            // The subscriptions made here are mirrored exactly in OnStop. Calling Start twice
            // without a Stop in between would register the handlers twice.
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
            _coloringInfoProvider.MarkModuleAsActivated();
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);

            // Tears down both child controllers so no badge outlives the stopped module.
            DeactivateStartMiniGameController();
            DeactivateIndicatorBadge();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem<SelectBundlesRackRightTopBadgePriority>(_startMiniGameBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Handles RoomBasisWasActivated itself and returns true. Every other event goes to the
            // base handler.
            if (e is RoomBasisWasActivated)
            {
                ActivateBuyCardIndicatorBadge();
                ActivateStartMiniGameController();

                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Bound to RoundSummary.Started rather than to a round-end event. The badges are brought
        /// back only while the info model says the event is not expired.
        /// </summary>
        private void OnRoundCompleted()
        {
            if (_coloringInfoProvider.InfoModel.IsExpired == false)
            {
                ActivateBuyCardIndicatorBadge();
                ActivateStartMiniGameController();
            }
        }

        /// <summary>
        /// The card count argument is ignored. Coloring rewards are claimed first, then both badges
        /// are removed until the next summary or room activation shows them again.
        /// </summary>
        private void OnCardsBought(int _)
        {
            _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.ColoringNormal);

            DeactivateStartMiniGameController();
            DeactivateIndicatorBadge();
        }

        private void ActivateBuyCardIndicatorBadge()
        {
            // Removes any existing indicator first, so repeated activations replace the controller
            // rather than stacking new ones.
            DeactivateIndicatorBadge();
            _buyCardIndicatorController =
                _createControllerCommand.CreateAndAddController<ColoringBuyCardIndicatorController>(this, viewContext: ViewContext,
                    parentView: _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder());
        }

        /// <summary>
        /// Runs as a fire-and-forget async method. If another item holds the top priority for the
        /// slot, nothing is shown.
        /// </summary>
        private async void ActivateStartMiniGameController()
        {
            if (_bingoRoomPriorityService.IsTopPriority(_startMiniGameBadgePriorityItem) == false)
                return;

            // Initialization uses StopToken, and the module may be stopped while it is awaited.
            // The checks that follow drop the result if the presenter failed to initialize or this
            // controller is dead.
            await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
            if (_preGameRackEventWidgetWrapPresenter.IsInitialized == false || IsControllerDead)
                return;
            
            // Removes a badge created by an earlier activation before the new one is made. Two
            // overlapping activations therefore end with one badge.
            this.RemoveIfNotNull(_startMiniGameBadgeController);
            _startMiniGameBadgeController =
                _createControllerCommand.CreateAndAddController<ColoringStartMiniGameBadgeController>(this, viewContext: ViewContext,
                    parentView: _preGameRackEventWidgetWrapPresenter.Placeholder);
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
            // Disposing the presenter means the next ActivateStartMiniGameController call must
            // initialize it again through InitializeAsync.
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }
    }
}
