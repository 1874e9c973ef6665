/*
 * Manages the doors widgets across the round cycle. Assets load once in OnLoadAsync.
 * RoomBasisWasActivated and the end of each round (the round summary starting) create the
 * pre-round bar and the buy-card indicator. When the user's round starts, those are removed and
 * the round bar is created, but only if the doors item is on top of the round-badge priority list.
 * Each widget's field is null whenever the widget is not shown, so removal is safe in any order
 * and can repeat. OnDispose removes whatever is still shown and unregisters the priority item.
 */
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
using BB.Bingo.RoomModules.Doors.BuyCardIndicator;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Doors
{
    /// <summary>
    /// Module entry point: loads the doors' assets, shows the pre-round progress bar and the buy-card
    /// indicator between rounds and the round progress bar of the device's layout while a round runs.
    /// </summary>
    internal class DoorsModuleController<TPreRoundBarController, TRoundBarController> : ModuleControllerBase
        where TPreRoundBarController : ControllerBase
        where TRoundBarController : ControllerBase
    {
        /// <summary>
        /// Creates every child controller of this module with this module as parent, so the
        /// children are added under it.
        /// </summary>
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        /// <summary>
        /// Built once in the constructor for the doors' id and bundles, then only awaited in
        /// OnLoadAsync.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// These three fields are null when their widget is not shown; the Deactivate methods reset
        /// them after removal.
        /// </summary>
        private TPreRoundBarController _preRoundBarController;
        private TRoundBarController _roundBarController;
        private DoorsBuyCardIndicatorController _buyCardIndicatorController;
        /// <summary>
        /// Exists from OnInitialize until OnDispose; OnUserRoundStarting asks whether it is top
        /// priority before creating the round bar.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _roundBarPriorityItem;

        public DoorsModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomLayoutView roomLayoutView,
            IDoorsPathResolver doorsPathResolver,
            IDoorsInfoProvider doorsInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _roomLayoutView = roomLayoutView;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            // The loader is scoped to the doors' id, with its bundles container taken from the
            // path resolver.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(doorsInfoProvider.Id)
                .WithBundlesContainer(doorsPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Competes under the "RoundBadge" key with the Doors priority value; other
            // registrations under that key decide whether it is on top.
            _roundBarPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Doors, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The base load runs first; if the token is cancelled by then, the module's assets are
            // not requested at all.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // These subscriptions exist only between OnStart and OnStop, and OnStop removes the
            // same two handlers.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            // Widgets still on screen are removed first, then the item is unregistered so it no
            // longer holds the round-badge slot.
            DeactivatePreRoundWidgets();
            DeactivateRoundBar();
            _bingoRoomPriorityService.UnregisterItem(_roundBarPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Activation of the room basis shows the pre-round widgets and marks the event
            // handled; every other event falls through to the base handler.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundWidgets();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnUserRoundStarting()
        {
            // Pre-round widgets are always removed, even when the round bar is then withheld.
            DeactivatePreRoundWidgets();

            // Another feature's round badge may hold the slot; then no bar is shown this round.
            if (_bingoRoomPriorityService.IsTopPriority(_roundBarPriorityItem))
                _roundBarController = _createControllerCommand.CreateAndAddController<TRoundBarController>(this);
        }

        private void OnRoundSummaryStarted()
        {
            // The round bar goes and the pre-round widgets return, so the two sets are never shown
            // together by this flow.
            DeactivateRoundBar();
            ActivatePreRoundWidgets();
        }

        private void ActivatePreRoundWidgets()
        {
            // The pre-round bar is placed on the module's own canvas and view context.
            _preRoundBarController = _createControllerCommand
                .CreateAndAddController<TPreRoundBarController>(this, null, ViewContext, Canvas);
            // The indicator goes into the first placeholder (index 0) over the card-selection rack
            // of the purchase bundles view.
            _buyCardIndicatorController = _createControllerCommand
                .CreateAndAddController<DoorsBuyCardIndicatorController>(this, null, ViewContext,
                    _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0));
        }

        private void DeactivatePreRoundWidgets()
        {
            // RemoveIfNotNull skips a widget that was never created, and nulling the field keeps a
            // second call harmless.
            this.RemoveIfNotNull(_preRoundBarController);
            _preRoundBarController = null;
            this.RemoveIfNotNull(_buyCardIndicatorController);
            _buyCardIndicatorController = null;
        }

        private void DeactivateRoundBar()
        {
            this.RemoveIfNotNull(_roundBarController);
            _roundBarController = null;
        }
    }
}
