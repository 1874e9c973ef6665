/*
 * Runs the Hearts-or-Spades room module: it loads the module's asset bundles, then shows either a
 * pre-round badge or a round progress bar as room events arrive. The badge is created when
 * RoomBasisWasActivated arrives or a round summary starts, and removed when cards are bought. The
 * progress bar is created when the user's round starts, but only if its priority item is on top,
 * and removed when the round summary starts. Both children are created through
 * ICreateControllerCommand with this controller as parent and removed through RemoveController,
 * and their fields are reset to null so that deactivating twice does nothing. Event subscriptions
 * last from OnStart to OnStop, and the priority item lasts from OnInitialize to OnDispose.
 */
using System; using System.Threading.Tasks; using BB.Commands; using BB.Bingo.Common.Commands; using BB.Bingo.Common.Interfaces; using BB.Bingo.Room.Modules.Common; using BB.Bingo.Room.Common.Events; using BB.Bingo.Room.Common.PriorityService; using BB.Bingo.Room.Common.PriorityService.PrioritySets; using BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary; using BB.Bingo.RoomModules.HeartsOrSpades.Common; using BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge; using BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar;
using BB.Bingo.Common.PriorityItemsService;
using BB.Controllers;

namespace BB.Bingo.RoomModules.HeartsOrSpades
{
    internal class HosModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        /// <summary>
        /// Built once in the constructor, scoped to the module id and to the bundles known to the
        /// path resolver.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;

        private HosPreRoundBadgeController _preRoundBadgeController;
        private HosRoundProgressBarController _progressBarController;
        /// <summary>
        /// The slot this module holds among "RoundBadge" items; it is checked before the progress
        /// bar is shown.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _progressBarPriorityItem;

        public HosModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IHosPathResolver hosPathResolver,
            IHosInfoProvider hosInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(hosInfoProvider.Id).
                WithBundlesContainer(hosPathResolver).
                Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _progressBarPriorityItem = _bingoRoomPriorityService.
                RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Hos, true);
        }

        protected override async Task OnLoadAsync(System.Threading.CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // If cancellation arrived during the base load, the module's bundles are not loaded at
            // all.
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryShowed);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryShowed);
        }

        protected override void OnDispose()
        {
            // Both children are torn down before the priority item is released; each step
            // tolerates a child that was never created.
            DeactivatePreRoundBadge();
            DeactivateProgressBar();
            _bingoRoomPriorityService.UnregisterItem(_progressBarPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Reporting this event as handled keeps it from reaching the base handler; every other
            // event is passed on.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundBadge();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The int argument of the event is ignored; any card purchase hides the badge.
        /// </summary>
        private void OnCardsBuying(int _) =>
            DeactivatePreRoundBadge();

        private void OnUserRoundStarting() =>
            ActivateProgressBar();

        private void OnRoundSummaryShowed()
        {
            // The progress bar goes before the badge appears, so the two children are not both up
            // at the end of this handler.
            DeactivateProgressBar();
            ActivatePreRoundBadge();
        }

        private void ActivateProgressBar()
        {
            // When another round badge outranks this one, no progress bar is created and the field
            // keeps its previous value.
            if (!_bingoRoomPriorityService.IsTopPriority(_progressBarPriorityItem))
                return;

            _progressBarController = _createControllerCommand.
                CreateAndAddController<HosRoundProgressBarController>(this);
        }

        private void DeactivateProgressBar()
        {
            DeactivateController(_progressBarController);
            _progressBarController = null;
        }

        private void ActivatePreRoundBadge()
        {
            // Removes any existing badge first, because room activation and round summary can each
            // call this and would otherwise leave a second badge behind.
            DeactivatePreRoundBadge();
            _preRoundBadgeController = _createControllerCommand.
                CreateAndAddController<HosPreRoundBadgeController>(this, null, ViewContext, Canvas);
        }

        private void DeactivatePreRoundBadge()
        {
            DeactivateController(_preRoundBadgeController);
            _preRoundBadgeController = null;
        }

        /// <summary>
        /// Accepts null so that the deactivate helpers can run when no child exists.
        /// </summary>
        private void DeactivateController(ControllerBase controller)
        {
            if (controller == null)
                return;
            RemoveController(controller, true);
        }
    }
}
