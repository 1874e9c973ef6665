/*
 * Runs the tutorial's bingo rounds one after another inside a city room, then ends the tutorial.
 * OnStart sets up the round given by Parameters. For each round it asks the server to start the
 * round, hosts the round controller, asks the server to end the round and shows a summary. It then
 * moves to the next round id until the shared round model reports the last round. Every await is
 * followed by an IsControllerDead check, so a controller stopped mid-round takes no further step.
 */
using BB.Assets;
using BB.Bingo.City.Common.Events;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Layout;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.FtueRound;
using BB.Features.FtueRound.Communication;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.ResourceConfig;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;
using BB.Features.Events;

namespace BB.Bingo.RoomModules.FtueTutorial.Round
{
    internal class FtueCityRoundController : ControllerBase
    {
        /// <summary>
        /// Carries the id of the first round to play; each later round is reached by adding one to
        /// it.
        /// </summary>
        public class Parameters
        {
            public readonly int RoundId;

            public Parameters(int roundId)
            {
                RoundId = roundId;
            }
        }

        private readonly Parameters _parameters;
        private readonly IFtueRoundInfoProvider _roundInfoProvider;
        private readonly IFtueRoundPathResolver _pathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IFtueRoundCommunicationService _communicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueRoundSoundsPlayer _soundPlayer;
        private readonly IFtueAnalytics _analytics;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IBingoSession _bingoSession;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public FtueCityRoundController(
            Parameters parameters,
            IFtueRoundInfoProvider roundInfoProvider,
            IFtueRoundPathResolver pathResolver,
            ICreateControllerCommand createControllerCommand,
            IResourceConfigLoader resourceConfigLoader,
            IFtueRoundCommunicationService communicationService,
            IOverlayFactory overlayFactory,
            IFtueRoundSoundsPlayer soundPlayer,
            IFtueAnalytics analytics,
            IBingoRoomLayoutView layoutView,
            IBingoSession bingoSession,
            IFtueInfoFacade ftueInfoFacade)
        {
            _parameters = parameters;
            _roundInfoProvider = roundInfoProvider;
            _pathResolver = pathResolver;
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _communicationService = communicationService;
            _overlayFactory = overlayFactory;
            _soundPlayer = soundPlayer;
            _analytics = analytics;
            _layoutView = layoutView;
            _bingoSession = bingoSession;
            _ftueInfoFacade = ftueInfoFacade;
        }

        public override bool HasFastInitialization { get => true; }

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Round ids are consecutive. Starting at 3 with round 4 marked last, it plays 3, sets up
        /// and plays 4, and then leaves the loop because the model now belongs to round 4. The
        /// welcome-back check runs once, before the first round only. The method is async void, so
        /// nothing awaits it, and the dead checks are what stop a stopped controller from going on.
        /// </summary>
        protected override async void OnStart()
        {
            int roundId = _parameters.RoundId;
            SetupRound(roundId);
            CheckRoomTutorialStarted();
            await ProcessRoundAsync();
            if (IsControllerDead)
                return;
            // IsLastRound is read from the model of the round just set up and played, so this
            // check must come after SetupRound and ProcessRoundAsync for that round.
            while (!_roundInfoProvider.RoundModel.IsLastRound && IsControllerAlive)
            {
                SetupRound(++roundId);
                await ProcessRoundAsync();
            }

            // Reached only while the controller is alive, after the last round has been played.
            if (IsControllerDead)
                return;
            CompleteTutorial();
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The Round step is marked complete only after the round controller returns while this
        /// controller is still alive. The fade overlay covers the room from the end request through
        /// the summary. Returning early on a dead controller still disposes it through the using
        /// block.
        /// </summary>
        private async Task ProcessRoundAsync()
        {
            await ProcessStartRoundAsync();
            if (IsControllerDead)
                return;
            await PlayRoundAsync();
            if (IsControllerDead)
                return;
            _ftueInfoFacade.TryCompleteStep(FtueTutorialStep.Round);

            using (_overlayFactory.Show(_layoutView.OverRoomPlaceholder, OverlaySettings.FadeOverlay()))
            {
                await ProcessEndRoundAsync();
                if (IsControllerDead)
                    return;

                // The fast-forward switch is sent without awaiting, between the end response and
                // the summary.
                ProcessSwitchFastForwardState();

                // Room music stays faded while the summary task runs; the fade handle is disposed
                // once that task finishes.
                using (_soundPlayer.FadeRoomBackMusicModal(Canvas.GetFramePulse()))
                    await ShowRoundSummaryAsync();
            }
        }

        /// <summary>
        /// The spinner sits on a child view context, so both are disposed together when the request
        /// finishes or throws. StopToken lets the request end when this controller stops.
        /// </summary>
        private async Task ProcessStartRoundAsync()
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
                await _communicationService.RequestStartRoundAsync(childViewContext, StopToken);
        }

        /// <summary>
        /// Uses the same pattern as the start request: a spinner on a short-lived child context for
        /// the length of the end request.
        /// </summary>
        private async Task ProcessEndRoundAsync()
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
                await _communicationService.RequestEndRoundAsync(childViewContext, StopToken);
        }

        private void ProcessSwitchFastForwardState()
        {
            _communicationService.SendSwitchFastForwardStateRequest();
        }

        /// <summary>
        /// Loads the config stored at the path resolved for this round id and hands it to the
        /// provider together with the user profile. The predicate reports whether a collection item
        /// id is present and collected; an id missing from the game's items gives false.
        /// </summary>
        private void SetupRound(int roundId)
        {
            FtueRoundConfig config = _resourceConfigLoader.GetConfig<FtueRoundConfig>(_pathResolver.ResolveRoundConfigPath(roundId));
            _roundInfoProvider.SetupRound(
                roundId,
                config,
                _bingoSession.Game.UserProfile,
                id => _bingoSession.Game.CollectionItemsById.TryGetValue(id, out var item) && item.IsCollected);
        }

        /// <summary>
        /// Sets the welcome-back flag on the first round's model when the Round step is not
        /// available at start.
        /// </summary>
        private void CheckRoomTutorialStarted()
        {
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.Round))
                _roundInfoProvider.RoundModel.ShouldShowWelcomeBackPopup = true;
        }

        /// <summary>
        /// The round controller gets true only when the Round step is still available and the
        /// segment is Bcs. The caller does not inspect the operation result.
        /// </summary>
        private Task<OperationResult<Unit>> PlayRoundAsync()
        {
            return _createControllerCommand
                .CreateAndAddControllerAsync<FtueRoundController, FtueRoundController.Parameters, Unit>(
                    this,
                    new FtueRoundController.Parameters(_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.Round) && _ftueInfoFacade.Segment == Features.Ftue.Models.FtueSegment.Bcs),
                    contentProvider: _layoutView.OverRoomPlaceholder);
        }

        /// <summary>
        /// The impression is sent before the summary controller is created, tagged with the segment
        /// and the current round id.
        /// </summary>
        private Task<OperationResult<Unit>> ShowRoundSummaryAsync()
        {
            _analytics.SendRoundSummaryImpression(_ftueInfoFacade.Segment, _roundInfoProvider.RoundModel.Id);
            return _createControllerCommand
                .CreateAndAddControllerAsync<FtueRoundSummaryController, Unit>(
                    this,
                    contentProvider: _layoutView.OverRoomPlaceholder);
        }

        /// <summary>
        /// Completes the Exit step first, then bubbles one event up: a reload event when the round
        /// model requires a city reload, otherwise a return-to-map event.
        /// </summary>
        private void CompleteTutorial()
        {
            _ftueInfoFacade.CompleteStep(FtueTutorialStep.Exit);
            if (_roundInfoProvider.RoundModel.IsCityReloadRequired)
                DispatchBubblingEvent(BingoReloadEvent.FtueBcs);
            else
                DispatchBubblingEvent(Features.Events.SidePanelEvents.ReturnToMapEvent.Default);
        }
    }
}
