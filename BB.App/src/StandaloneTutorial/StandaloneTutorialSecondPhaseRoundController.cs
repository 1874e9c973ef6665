/*
 * Drives the tutorial's round sequence. The first round is set up from the context model and goes
 * straight to its start request and summary. Each later round loads its config by id, starts,
 * plays and shows its summary, until the round info provider reports the last round. Every start
 * or end request runs under a spinner overlay on a child view context, and the tutorial event
 * aggregator is notified after each round and after each summary. On success the Intro step is
 * marked complete and Unit is returned; a controller that dies along the way cancels instead.
 */
using System.Threading.Tasks;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.FtueRound;
using BB.Features.FtueRound.Communication;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.ResourceConfig;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneTutorial
{
    internal class StandaloneTutorialSecondPhaseRoundController : ControllerWithResultBase<Unit>
    {
        private readonly StandaloneTutorialContext _context;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IFtueRoundPathResolver _pathResolver;
        private readonly IFtueRoundInfoProvider _roundInfoProvider;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueRoundCommunicationService _communicationService;
        private readonly GameSession _gameSession;
        private readonly ISceneHolder _sceneHolder;
        private readonly IStandaloneRoundSoundsPlayer _soundsPlayer;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public override bool HasFastInitialization => true;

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

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _sceneHolder.Scene = SceneType.SelectBet;
            _soundsPlayer.StartRoomBackMusic();

            // The initial round skips config loading and gameplay. Its model comes ready from the
            // context, so only the start request and the summary run for it.
            SetupRound(_context.RoundModel);
            await CompleteInitialRoundAsync();
            // The next id is derived from the current model. For example, a context round with Id
            // 0 that isn't the last makes the pending rounds start at 1.
            if (IsControllerAlive && !_roundInfoProvider.RoundModel.IsLastRound)
                await ProcessPendingRoundsAsync(_roundInfoProvider.RoundModel.Id + 1);

            // This is checked after all awaits, because any of them may end early when the
            // controller stops. A dead controller cancels rather than completes, so the Intro step
            // is not marked.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }
            
            _ftueInfoFacade.CompleteStep(FtueTutorialStep.Intro);
            Complete(Unit.Nothing);
        }

        protected override void OnStop() => _soundsPlayer.StopRoomBackMusic();

        protected override void OnDispose()
        {
        }

        private Task CompleteInitialRoundAsync() => new Flow(StopToken)
            .WithTask(ProcessStartRoundAsync)
            .WithTask(ProcessRoundSummaryAsync)
            .Run();

        private async Task ProcessPendingRoundsAsync(int roundId)
        {
            // Each pass plays roundId and then reads IsLastRound from the model that
            // SetupRoundAsync just installed. For example, starting at 1 with round 3 marked last,
            // rounds 1, 2 and 3 run. The loop also ends once the controller is no longer alive.
            while (IsControllerAlive)
            {
                await ProcessRoundAsync(roundId);
                if (_roundInfoProvider.RoundModel.IsLastRound) break;
                roundId++;
            }
        }

        private Task ProcessRoundAsync(int roundId) => new Flow(StopToken)
            .WithTask(() => SetupRoundAsync(roundId))
            .WithTask(ProcessStartRoundAsync)
            .WithTask(PlayRoundAsync)
            .WithVoid(() => _eventAggregator.RoundCompleted.Raise())
            .WithTask(ProcessRoundSummaryAsync)
            .Run();

        private Task ProcessRoundSummaryAsync() => new Flow(StopToken)
            .WithTask(ProcessEndRoundAsync)
            .WithVoid(() => _communicationService.SendSwitchFastForwardStateRequest())
            .WithTask(ShowRoundSummaryAsync)
            .WithVoid(() => _eventAggregator.RoundSummaryCompleted.Raise())
            .Run();

        private async Task SetupRoundAsync(int roundId)
        {
            var loadConfigResult =
                await _resourceConfigLoader
                    .GetConfigAsync<FtueRoundConfig>(_pathResolver.ResolveRoundConfigPath(roundId), StopToken);
            // On cancellation or a dead controller the provider is left unchanged, so it still
            // holds the previous round's model.
            if (loadConfigResult.IsCancelled || IsControllerDead) return;
            _roundInfoProvider.SetupRound(roundId,
                loadConfigResult.Result,
                _gameSession.UserProfile,
                id => _gameSession.CollectionItemsById.TryGetValue(id, out var item) && item.IsCollected);
        }

        private void SetupRound(FtueRoundModel roundModel) => _roundInfoProvider.SetupRound(
            roundModel,
            id => _gameSession.CollectionItemsById.TryGetValue(id, out var item) && item.IsCollected);

        private Task<OperationResult<Unit>> PlayRoundAsync() =>
            _createControllerCommand.CreateAndAddControllerAsync<FtueRoundController, Unit>(this,
                canvas: _context.Canvas);

        private async Task ShowRoundSummaryAsync()
        {
            _ftueAnalytics.SendRoundSummaryImpression(_roundInfoProvider.RoundModel.Id);
            // The fade handle is disposed when the method returns, after the summary controller's
            // task finishes, so the music stays faded for the whole summary.
            using var _ = _soundsPlayer.FadeRoomBackMusicModal(Canvas.GetFramePulse());
            await _createControllerCommand.CreateAndAddControllerAsync<FtueRoundSummaryController, Unit>(this,
                canvas: _context.Canvas);
        }

        private async Task ProcessStartRoundAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            // The spinner covers only the pending request. Using declarations dispose in reverse
            // order, so the overlay is removed before its child view context is disposed.
            using var _ = _overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay);
            await _communicationService.RequestStartRoundAsync(childViewContext, StopToken);
        }

        private async Task ProcessEndRoundAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            using var _ = _overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay);
            await _communicationService.RequestEndRoundAsync(childViewContext, StopToken);
        }
    }
}
