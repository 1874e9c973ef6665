/*
 * Plays one tutorial round. It starts room music, then loads the FtueRoundConfig for the context's
 * round id and passes the config to the round info provider. The resulting round model is stored
 * on the shared context for other controllers to read. It then creates an FtueRoundController
 * child and awaits it, raises RoundCompleted and completes with Unit.Nothing. After each await, a
 * cancelled load or a dead controller ends the round with Cancel instead. The music stops in
 * OnStop, which runs whether the round ended by completing or by cancelling.
 */
using BB.App.StandaloneRound.Infrastructure;
using BB.Controllers;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using BB.Features.FtueRound;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.ResourceConfig;
using Monosyne;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialFirstPhaseRoundController : ControllerWithResultBase<Unit>
    {
        private readonly StandaloneTutorialContext _context;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IFtueRoundPathResolver _pathResolver;
        private readonly IFtueRoundInfoProvider _roundInfoProvider;
        private readonly Commands.ICreateControllerCommand _createControllerCommand;
        private readonly IStandaloneRoundSoundsPlayer _soundsPlayer;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public StandaloneTutorialFirstPhaseRoundController(
            StandaloneTutorialContext context,
            IResourceConfigLoader resourceConfigLoader,
            IFtueRoundPathResolver pathResolver,
            IFtueRoundInfoProvider roundInfoProvider,
            Commands.ICreateControllerCommand createControllerCommand,
            IStandaloneRoundSoundsPlayer soundsPlayer,
            StandaloneTutorialEventAggregator eventAggregator,
            IFtueInfoFacade ftueInfoFacade)
        {
            _context = context;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _roundInfoProvider = roundInfoProvider;
            _createControllerCommand = createControllerCommand;
            _soundsPlayer = soundsPlayer;
            _eventAggregator = eventAggregator;
            _ftueInfoFacade = ftueInfoFacade;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _soundsPlayer.StartRoomBackMusic();

            // The round id is read once and used for both the config path and the round setup, so
            // both refer to the same round.
            var roundId = _context.RoundId.Value;
            var loadResult = await _resourceConfigLoader.GetConfigAsync<FtueRoundConfig>(
                    _pathResolver.ResolveRoundConfigPath(roundId),
                    StopToken)
                .ConfigureAwait(true);
            // Both checks are needed because the controller can be stopped while the load is
            // pending even if the load itself was not cancelled.
            if (loadResult.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            // SetupRound must run before RoundModel is read on the next line, since the model
            // comes from this setup.
            _roundInfoProvider.SetupRound(roundId, loadResult.Result);

            var roundModel = _roundInfoProvider.RoundModel;
            // A player returning to the tutorial (IsFirstEntry false) gets
            // ShouldShowWelcomeBackPopup true, and a first entry gets false.
            roundModel.ShouldShowWelcomeBackPopup = !_context.IsFirstEntry;
            _context.RoundModel = roundModel;

            // Session-1 features appear only on a first entry in the Session1 segment. A first
            // entry in any other segment gives false, and so does any later entry.
            var showSession1Features = _context.IsFirstEntry && 
                                       _ftueInfoFacade.Segment == FtueSegment.Session1;
            var parameters = new FtueRoundController.Parameters(showSession1Features);
            // No container is passed here, and the canvas comes from the shared context rather
            // than from this controller.
            await _createControllerCommand
                .CreateAndAddControllerAsync<FtueRoundController, FtueRoundController.Parameters, Unit>(this, parameters, container: null, canvas: _context.Canvas)
                .ConfigureAwait(true);
            // The child round can finish after this controller has been stopped; in that case the
            // round is cancelled and RoundCompleted is not raised.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            // RoundCompleted is raised before Complete, so its listeners run before this
            // controller's result is delivered.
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
