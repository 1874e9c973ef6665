/*
 * Runs the second phase of the standalone tutorial as a chain of rounds and finishes with Unit
 * once the last one is done. OnStart sets up the first round from the model in the shared context
 * and only requests its start and summary. It then loads, starts, plays and summarises each
 * following round by id until the round model reports it is the last. Each step is chained in a
 * Flow under StopToken. _roundInfoProvider holds the current round model that every step reads,
 * and it is replaced before each round's steps run.
 */
using System.Threading.Tasks;
using BB.App.StandaloneRound.Infrastructure;
using BB.Commands;
using BB.Controllers;
using BB.Features;
using BB.Features.Communication;
using BB.Features.FtueRound;
using BB.Features.FtueRound.Communication;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Models.Collections;
using BB.Features.ResourceConfig;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialSecondPhaseRoundController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// Supplies the first round's model and the canvas that the round and summary controllers
        /// are added to.
        /// </summary>
        private readonly StandaloneTutorialContext _context;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IFtueRoundPathResolver _pathResolver;
        /// <summary>
        /// Holds the current RoundModel; the loop condition, the next round id and the analytics
        /// round id are all read from it after SetupRound or SetupRoundAsync has replaced it.
        /// </summary>
        private readonly IFtueRoundInfoProvider _roundInfoProvider;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueRoundCommunicationService _communicationService;
        private readonly GameSession _gameSession;
        private readonly ISceneHolder _sceneHolder;
        private readonly IStandaloneRoundSoundsPlayer _soundsPlayer;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public StandaloneTutorialSecondPhaseRoundController(
            StandaloneTutorialContext context,
            ICreateControllerCommand createControllerCommand,
            IResourceConfigLoader resourceConfigLoader,
            IFtueRoundPathResolver pathResolver,
            IFtueRoundInfoProvider roundInfoProvider,
            IOverlayFactory overlayFactory,
            IFtueRoundCommunicationService communicationService,
            GameSession gameSession,
            ISceneHolder sceneHolder,
            IStandaloneRoundSoundsPlayer soundsPlayer,
            IFtueAnalytics ftueAnalytics,
            StandaloneTutorialEventAggregator eventAggregator,
            IFtueInfoFacade ftueInfoFacade)
        {
            _context = context;
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _roundInfoProvider = roundInfoProvider;
            _overlayFactory = overlayFactory;
            _communicationService = communicationService;
            _gameSession = gameSession;
            _sceneHolder = sceneHolder;
            _soundsPlayer = soundsPlayer;
            _ftueAnalytics = ftueAnalytics;
            _eventAggregator = eventAggregator;
            _ftueInfoFacade = ftueInfoFacade;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
		{
        }

        /// <summary>
        /// Being async void, any exception or stop inside the awaited flows is not observed by a
        /// caller; the result is reported only through Cancel or Complete at the end.
        /// </summary>
        protected override async void OnStart()
        {
            _sceneHolder.Scene = SceneType.FreeRound;
            _soundsPlayer.StartRoomBackMusic();

            // The first round comes ready-made from the context, so no config is loaded for it.
            SetupRound(_context.RoundModel);
            await CompleteInitialRoundAsync();

            // Example: if the context round has Id 2 and is not the last round, pending rounds
            // start at 3; if it is already the last round, no further rounds run.
            if (IsControllerAlive && !_roundInfoProvider.RoundModel.IsLastRound)
                await ProcessPendingRoundsAsync(_roundInfoProvider.RoundModel.Id + 1);

            // A stop during any await ends here with Cancel, so SpinEnd is marked complete only
            // when the controller stayed alive through every round.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            _ftueInfoFacade.CompleteStep(FtueTutorialStep.SpinEnd);
            Complete(Unit.Nothing);
        }

		protected override void OnStop()
        {
            _soundsPlayer.StopRoomBackMusic();
        }

        protected override void OnDispose()
        {
            
        }

        /// <summary>
        /// Unlike ProcessRoundAsync this has no setup or play step: the initial round only gets its
        /// start request and its summary.
        /// </summary>
        private Task CompleteInitialRoundAsync()
        {
            return new Flow(StopToken, "CompleteInitialRoundAsync")
                .WithTask(ProcessStartRoundAsync)
                .WithTask(ProcessRoundSummaryAsync)
                .Run();
        }

        /// <summary>
        /// Example: starting at 3, round 3 is set up and played; if its model is not the last, 4
        /// follows, and so on until a round reports IsLastRound or the controller dies.
        /// </summary>
        private async Task ProcessPendingRoundsAsync(int roundId)
        {
            while (IsControllerAlive)
            {
                await ProcessRoundAsync(roundId);
                if (_roundInfoProvider.RoundModel.IsLastRound)
                    break;
                roundId++;
            }
        }

        /// <summary>
        /// Setup must come first, because the start request, the play controller and the summary
        /// all read the round model it installs; RoundCompleted is raised after play and before the
        /// end request.
        /// </summary>
        private Task ProcessRoundAsync(int roundId)
        {
            return new Flow(StopToken, "ProcessRoundAsync")
                .WithTask(() => SetupRoundAsync(roundId))
                .WithTask(ProcessStartRoundAsync)
                .WithTask(PlayRoundAsync)
                .WithVoid(() => _eventAggregator.RoundCompleted.Raise())
                .WithTask(ProcessRoundSummaryAsync)
                .Run();
        }

        /// <summary>
        /// The end-round request completes before the fast-forward switch request is sent and the
        /// summary is shown; RoundSummaryCompleted is raised only after the summary controller
        /// finishes.
        /// </summary>
        private Task ProcessRoundSummaryAsync()
        {
            return new Flow(StopToken, "ProcessRoundSummaryAsync")
                .WithTask(ProcessEndRoundAsync)
                .WithVoid(() => _communicationService.SendSwitchFastForwardStateRequest())
                .WithTask(ShowRoundSummaryAsync)
                .WithVoid(() => _eventAggregator.RoundSummaryCompleted.Raise())
                .Run();
        }

        /// <summary>
        /// Resolves the config path from the round id and loads it with StopToken; on cancellation
        /// or a dead controller it returns without touching the round model.
        /// </summary>
        private async Task SetupRoundAsync(int roundId)
        {
            var roundConfigResult = await _resourceConfigLoader.GetConfigAsync<FtueRoundConfig>(
                _pathResolver.ResolveRoundConfigPath(roundId), StopToken);

            if (roundConfigResult.IsCancelled || IsControllerDead)
                return;

            _roundInfoProvider.SetupRound(roundId, roundConfigResult.Result, _gameSession.UserProfile,
                id => _gameSession.CollectionItemsById.TryGetValue(id, out var item) && item.IsCollected);
        }

        private void SetupRound(Features.FtueRound.Models.FtueRoundModel roundModel)
        {
            _roundInfoProvider.SetupRound(roundModel,
                id => _gameSession.CollectionItemsById.TryGetValue(id, out var item) && item.IsCollected);
        }

        /// <summary>
        /// Runs the round controller with auto-play disabled on the context canvas and completes
        /// when that controller finishes.
        /// </summary>
        private Task<OperationResult<Unit>> PlayRoundAsync() => _createControllerCommand
            .CreateAndAddControllerAsync<FtueRoundController, FtueRoundController.Parameters, Unit>(
                this, new FtueRoundController.Parameters(hasAutoPlay: false), canvas: _context.Canvas);

        private async Task ShowRoundSummaryAsync()
        {
            // The impression is sent before the summary is shown, using the id of the round that
            // just ended.
            _ftueAnalytics.SendRoundSummaryImpression(_ftueInfoFacade.Segment, _roundInfoProvider.RoundModel.Id);

            // The music fade stays in effect while the summary controller runs and is released
            // when the using block exits after the await.
            using (_soundsPlayer.FadeRoomBackMusicModal(Canvas.GetFramePulse()))
                await _createControllerCommand
                    .CreateAndAddControllerAsync<FtueRoundSummaryController, Unit>(this, canvas: _context.Canvas);
        }

        private async Task ProcessStartRoundAsync()
        {
            // The spinner overlay lives in a child view context; both are disposed when the method
            // returns, in reverse order, so the spinner covers exactly the duration of the start
            // request.
            using var childViewContext = ViewContext.CreateChild();
            using var overlayHandle = _overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay);

            await _communicationService.RequestStartRoundAsync(childViewContext, StopToken);
        }

        /// <summary>
        /// Same overlay pattern as ProcessStartRoundAsync, around the end-round request.
        /// </summary>
        private async Task ProcessEndRoundAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            using var overlayHandle = _overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay);

            await _communicationService.RequestEndRoundAsync(childViewContext, StopToken);
        }
    }
}
