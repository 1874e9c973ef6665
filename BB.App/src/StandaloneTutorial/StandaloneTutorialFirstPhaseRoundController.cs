/*
 * Plays one tutorial round. It switches the scene to FtueRound and starts room music, then loads
 * the round config for the context's round id. It sets up the round info provider and stores its
 * round model in the context. It then runs FtueRoundController on the context's canvas until it
 * finishes. After that it raises RoundCompleted and completes with Unit.Nothing. A cancelled
 * config load or the controller dying during either await makes it cancel instead. Music stops in
 * OnStop.
 */
using BB.Controllers;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.ResourceConfig;
using BB.Features.Utils;
using BB.App.StandaloneTutorial.Infrastructure;
using Core;
using JetBrains.Annotations;
using Monosyne;

namespace BB.App.StandaloneTutorial
{
    [UsedImplicitly]
    internal class StandaloneTutorialFirstPhaseRoundController :
        ControllerWithResultBase<Unit>
    {
        private readonly StandaloneTutorialContext _context;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IFtueRoundPathResolver _pathResolver;
        private readonly IFtueRoundInfoProvider _roundInfoProvider;
        private readonly BB.Commands.ICreateControllerCommand _createControllerCommand;
        private readonly IStandaloneRoundSoundsPlayer _soundsPlayer;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly ISceneHolder _sceneHolder;

        public StandaloneTutorialFirstPhaseRoundController(
            StandaloneTutorialContext context,
            IResourceConfigLoader resourceConfigLoader,
            IFtueRoundPathResolver pathResolver,
            IFtueRoundInfoProvider roundInfoProvider,
            BB.Commands.ICreateControllerCommand createControllerCommand,
            IStandaloneRoundSoundsPlayer soundsPlayer,
            StandaloneTutorialEventAggregator eventAggregator,
            ISceneHolder sceneHolder)
        {
            _context = context;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _roundInfoProvider = roundInfoProvider;
            _createControllerCommand = createControllerCommand;
            _soundsPlayer = soundsPlayer;
            _eventAggregator = eventAggregator;
            _sceneHolder = sceneHolder;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _sceneHolder.Scene = SceneType.FtueRound;
            _soundsPlayer.StartRoomBackMusic();

            // RoundId must be set in the context before this controller starts, since Value is
            // read without a check.
            int roundId = _context.RoundId.Value;
            OperationResult<FtueRoundConfig> ftueRoundConfigResult = await _resourceConfigLoader.GetConfigAsync<FtueRoundConfig>(_pathResolver.ResolveRoundConfigPath(roundId), StopToken);

            // IsControllerDead catches a stop during the await. Cancel ends this controller with a
            // cancellation rather than a result.
            if (ftueRoundConfigResult.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            _roundInfoProvider.SetupRound(roundId, ftueRoundConfigResult.Result);

            var roundModel = _roundInfoProvider.RoundModel;
            // The welcome-back popup appears only on re-entry: IsFirstEntry true gives false.
            roundModel.ShouldShowWelcomeBackPopup = !_context.IsFirstEntry;
            _context.RoundModel = roundModel;

            // _context.Canvas is the round layer that StandaloneTutorialController stores during
            // its initialization.
            await _createControllerCommand.CreateAndAddControllerAsync<BB.Features.FtueRound.FtueRoundController, Unit>(this, canvas: _context.Canvas);
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            // RoundCompleted is raised before Complete, so listeners such as the background
            // controller's overlay react before the parent phase sees the result.
            _eventAggregator.RoundCompleted.Raise();
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _soundsPlayer.StopRoomBackMusic();
        }

        protected override void OnDispose()
        {
        }
    }
}
