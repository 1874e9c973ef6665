/*
 * Runs the Pirate module's lifecycle. At initialization it claims a round-badge slot, and loading
 * then fetches the module's assets and its general and mini-game configs into the info provider.
 * Once started, a user round start creates the feature bar controller as a child when the slot is
 * on top, and the round summary or disposal removes it again. The slot is released at disposal.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.Pirate
{
    /// <summary>
    /// Module entry point: loads the pirate's assets and its two configs, and shows the feature
    /// bar (with its barrel card progress) while a round runs.
    /// </summary>
    internal class PirateModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IPiratePathResolver _piratePathResolver;
        private readonly IPirateInfoProvider _pirateInfoProvider;
        private readonly ILoader _moduleAssetsLoader;

        private PirateFeatureBarController _featureBarController;
        /// <summary>
        /// Slot in the "RoundBadge" priority set; it decides each round whether the bar may show.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _featureBarPriorityItem;

        public PirateModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IPiratePathResolver piratePathResolver,
            IPirateInfoProvider pirateInfoProvider,
            IResourceConfigLoader resourceConfigLoader,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _resourceConfigLoader = resourceConfigLoader;
            _piratePathResolver = piratePathResolver;
            _pirateInfoProvider = pirateInfoProvider;
            // The assets loader is built for this module's id, with the path resolver as the
            // bundles container.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(pirateInfoProvider.Id)
                .WithBundlesContainer(piratePathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _featureBarPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Pirate, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // Each await is followed by a cancellation check, so a cancelled load returns before
            // any config is stored.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            // The defaults stand until both configs are loaded, so the bar and the mini game
            // always find configs set.
            _pirateInfoProvider.SetConfigs(PirateConfigModel.Default, PirateMiniGameConfigModel.Default);

            // The two configs load one after the other, both with the same token.
            var generalConfigResult = await _resourceConfigLoader.GetConfigAsync<PirateConfigModel>(
                _piratePathResolver.ResolveConfigPath(), token);
            var miniGameConfigResult = await _resourceConfigLoader.GetConfigAsync<PirateMiniGameConfigModel>(
                _piratePathResolver.ResolveMiniGameConfigPath(), token);

            // Each config falls back on its own. For example, if the general config loads and the
            // mini-game one does not complete, the provider gets the loaded general config and
            // PirateMiniGameConfigModel.Default.
            _pirateInfoProvider.SetConfigs(
                generalConfigResult.IsCompleted ? generalConfigResult.Result : PirateConfigModel.Default,
                miniGameConfigResult.IsCompleted ? miniGameConfigResult.Result : PirateMiniGameConfigModel.Default);
        }

        protected override void OnStart()
        {
            // Both handlers are subscribed only while the controller is started, and OnStop
            // removes them, so no bar is created while it is stopped.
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
            DeactivateFeatureBar();
            // The bar is removed first, and then the slot is released.
            _bingoRoomPriorityService.UnregisterItem(_featureBarPriorityItem);
        }

        private void OnUserRoundStarting()
        {
            // Another feature's round badge may hold the slot; then no bar is shown this round.
            if (!_bingoRoomPriorityService.IsTopPriority(_featureBarPriorityItem))
                return;

            // The bar is created as a child of this controller and kept so that it can be removed
            // later.
            _featureBarController = _createControllerCommand.CreateAndAddController<PirateFeatureBarController>(this);
        }

        /// <summary>
        /// The bar lives from the user round start until the round summary begins.
        /// </summary>
        private void OnRoundSummaryStarted() => DeactivateFeatureBar();

        private void DeactivateFeatureBar()
        {
            this.RemoveIfNotNull(_featureBarController);
            // Clearing the field makes a second deactivation, such as disposal after a round
            // summary, do nothing.
            _featureBarController = null;
        }
    }
}
