/*
 * Runs the Pyramid feature's lifecycle. The constructor builds an asset loader for the module's
 * id, and OnInitialize claims a "RoundBadge" priority item. OnLoadAsync loads the assets, and
 * OnStart subscribes to the room's round start and round summary events. Each user round start
 * creates a feature bar controller of type TFeatureBarController, but only while the priority item
 * holds top priority. The bar is removed when the round summary starts or when the controller is
 * disposed, and disposal also gives the priority item back.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Pyramid
{
    /// <summary>
    /// Module entry point: loads the pyramid's assets and shows the feature bar of the device's
    /// layout while a round runs.
    /// </summary>
    internal class PyramidModuleController<TFeatureBarController> : ModuleControllerBase
        where TFeatureBarController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Null whenever no bar is shown: before the first round, after a round summary, or when
        /// another badge won the slot.
        /// </summary>
        private TFeatureBarController _featureBarController;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose, so it lives exactly as long as
        /// this controller.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _featureBarPriorityItem;

        public PyramidModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IPyramidPathResolver pyramidPathResolver,
            IPyramidInfoProvider pyramidInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            // The loader is keyed by the info provider's module id and takes its bundles from the
            // Pyramid path resolver.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(pyramidInfoProvider.Id)
                .WithBundlesContainer(pyramidPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Competes in the "RoundBadge" slot with the Pyramid priority value; IsTopPriority on
            // this item later decides whether the bar appears.
            _featureBarPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Pyramid, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The base load runs first; if the token was cancelled meanwhile, the module's own
            // assets are not loaded at all.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            // Only the subscriptions end here; a bar already shown stays until the round summary
            // or OnDispose removes it.
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            // The bar is removed before the priority item is unregistered, so the teardown ends
            // with neither the bar nor the claim on the slot.
            DeactivateFeatureBar();
            _bingoRoomPriorityService.UnregisterItem(_featureBarPriorityItem);
        }

        private void OnUserRoundStarting()
        {
            // Another feature's round badge may hold the slot; then no bar is shown this round.
            if (!_bingoRoomPriorityService.IsTopPriority(_featureBarPriorityItem))
                return;

            // Created as a child of this controller, which is what lets DeactivateFeatureBar
            // remove it through this.
            _featureBarController = _createControllerCommand.CreateAndAddController<TFeatureBarController>(this);
        }

        private void OnRoundSummaryStarted() => DeactivateFeatureBar();

        private void DeactivateFeatureBar()
        {
            // Clearing the field afterwards means a later call, such as OnDispose after a round
            // summary, passes null instead of the removed controller.
            this.RemoveIfNotNull(_featureBarController);
            _featureBarController = null;
        }
    }
}
