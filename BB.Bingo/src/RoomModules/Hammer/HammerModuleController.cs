/*
 * Drives the Hammer module's bars across the room's round cycle. Activation of the room basis
 * shows the pre-round bar, and buying cards removes it. When the user's round starts, a round bar
 * of type TRoundBarController is added if the Hammer badge holds top priority. When the round
 * summary starts, the round bar is swapped back for the pre-round bar. Subscriptions live between
 * OnStart and OnStop, the priority item between OnInitialize and OnDispose, and the asset bundles
 * load in OnLoadAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.PreRoundBar;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Hammer
{
    /// <summary>
    /// Module entry point: loads the hammer's assets, shows the pre-round egg bar between rounds
    /// and the round bar for the device's layout while a round runs.
    /// </summary>
    internal class HammerModuleController<TRoundBarController> : ModuleControllerBase
        where TRoundBarController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ILoader _moduleAssetsLoader;

        private HammerPreRoundBarController _preRoundBarController;
        private TRoundBarController _roundBarController;
        private ObservablePriorityItem<RoundBadgePriority> _roundBarPriorityItem;

        public HammerModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IHammerPathResolver hammerPathResolver,
            IHammerInfoProvider hammerInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            // The loader is bound to the module's id and takes its bundles from the path resolver,
            // so it loads the assets that the resolver points at.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(hammerInfoProvider.Id)
                .WithBundlesContainer(hammerPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registered once per controller. ActivateRoundBar asks about this item, and OnDispose
            // unregisters the same item.
            _roundBarPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Hammer, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // A cancellation that arrives during the base load skips the asset load entirely.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        /// <summary>
        /// The same method groups as in OnStart are passed here, so each handler subscribed there
        /// is removed.
        /// </summary>
        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            // Both bars are removed before the priority item goes. Each deactivation does nothing
            // when its bar is already null.
            DeactivatePreRoundBar();
            DeactivateRoundBar();
            _bingoRoomPriorityService.UnregisterItem(_roundBarPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the event as handled here, so it is not passed to the base
            // class.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundBar();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The count passed with the event is ignored; any card purchase hides the pre-round bar.
        /// </summary>
        private void OnCardsBuying(int _) => DeactivatePreRoundBar();

        private void OnUserRoundStarting() => ActivateRoundBar();

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundBar();
            ActivatePreRoundBar();
        }

        private void ActivateRoundBar()
        {
            // Another feature's round badge may hold the slot; then no bar is shown this round.
            if (!_bingoRoomPriorityService.IsTopPriority(_roundBarPriorityItem))
                return;

            _roundBarController = _createControllerCommand.CreateAndAddController<TRoundBarController>(this);
        }

        private void DeactivateRoundBar()
        {
            // Clearing the field afterwards makes a later call, such as the one from OnDispose, do
            // nothing.
            this.RemoveIfNotNull(_roundBarController);
            _roundBarController = null;
        }

        private void ActivatePreRoundBar()
        {
            // Both RoomBasisWasActivated and the round summary call this method, so removing any
            // existing bar first keeps at most one pre-round bar attached.
            DeactivatePreRoundBar();
            // Unlike the round bar, the pre-round bar is created with this module's view context
            // and canvas.
            _preRoundBarController = _createControllerCommand
                .CreateAndAddController<HammerPreRoundBarController>(this, null, ViewContext, Canvas);
        }

        private void DeactivatePreRoundBar()
        {
            this.RemoveIfNotNull(_preRoundBarController);
            _preRoundBarController = null;
        }
    }
}
