/*
 * Loads the ball caller module's asset bundles and JSON config, then creates a per-round child
 * controller when a user round starts and removes it when the round summary starts. The asset
 * loader is built in the constructor from bundle IDs that the path resolver derives from the
 * collected skin, so the info provider must already hold an info model when this controller is
 * constructed. The loaded config is stored on the shared info provider, where the round controller
 * and its view read delays, draw order and slider size.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.BallCaller.Common;
using BB.Bingo.RoomModules.BallCaller.Common.Models;
using BB.Bingo.RoomModules.BallCaller.Round;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.BallCaller
{
    internal class BallCallerModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBallCallerInfoProvider _ballCallerInfoProvider;
        private readonly IBallCallerPathResolver _ballCallerPathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ILoader _moduleAssetsLoader;

        private BallCallerRoundController _roundController;

        public BallCallerModuleController(
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBallCallerInfoProvider ballCallerInfoProvider,
            IBallCallerPathResolver ballCallerPathResolver,
            IResourceConfigLoader resourceConfigLoader)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _ballCallerInfoProvider = ballCallerInfoProvider;
            _ballCallerPathResolver = ballCallerPathResolver;
            _resourceConfigLoader = resourceConfigLoader;
            // Building the loader reads the skin name through the path resolver, which caches both
            // bundle IDs on first use; a null InfoModel at this point makes that property access
            // throw.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(ballCallerInfoProvider.Id)
                .WithOptionalBundles(ballCallerPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Each stage checks the token so a cancelled load stops before the next asset or config
        /// request starts; the config is read only after the bundles that hold it have loaded.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await LoadConfigAsync(token);
        }

        protected override void OnStart()
        {
            // Subscriptions exist only between start and stop, so no round controller is created
            // while the module is stopped.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
        }

        private void OnRoundStarting()
        {
            // The child controller is attached to this controller and shares its view context and
            // canvas.
            _roundController = _createControllerCommand.CreateAndAddController<BallCallerRoundController>(
                this,
                viewContext: ViewContext,
                canvasNode: Canvas);
        }

        private void OnRoundSummaryStarted()
        {
            this.RemoveIfNotNull(_roundController);
        }

        private async Task LoadConfigAsync(CancellationToken token)
        {
            string configPath = _ballCallerPathResolver.ResolveConfigPath();

            // Falls back to BallCallerConfig.Default when the loader yields no config for the
            // path, so Config is set whenever loading reaches this point.
            BallCallerConfig config = await _resourceConfigLoader.GetConfigOrDefaultAsync<BallCallerConfig>(
                configPath,
                BallCallerConfig.Default,
                token);

            _ballCallerInfoProvider.Config = config;
        }
    }
}
