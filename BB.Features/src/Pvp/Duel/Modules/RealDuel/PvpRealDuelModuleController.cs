/*
 * Runs the real-duel side of the duel flow. On load it adds three flow steps: connect to the game
 * server when the duel starts, start the synchronized timer at the countdown, and disconnect when
 * no opponent is found. It also initializes the freeze detector. A loading event adds the connect
 * step again, along with profile setup ahead of the timer. Bus events become UI or error outcomes:
 * freezes toggle the view's disconnection indication, a lost connection becomes an error event,
 * and a forfeit request is sent to the server.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.EventBus;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Core.Commands;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Requests;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Timer;
using BB.Features.Pvp.Duel.Views;
using BB.Messaging;
using BB.Features.Pvp.Core;

namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal class PvpRealDuelModuleController : PvpModuleControllerBase
    {
        private readonly IPvpSetupUserProfileCommand        _setupUserProfileCommand;
        private readonly IPvpDuelCommunicationService       _communicationService;
        private readonly IPvpDuelFreezeDetector             _freezeDetector;
        private readonly IPvpDuelFlowBuilder                _duelFlowBuilder;
        private readonly IPvpDuelEventBus                   _duelEventBus;
        private readonly IPvpDataContext                    _dataContext;
        private readonly IPvpTimer                          _timer;

        /// <summary>
        /// Set only by ConnectToGameAsync from the flow context. The freeze handlers and
        /// SetupDuelProfiles use it, so they depend on the connect step having run first.
        /// </summary>
        private IPvpDuelView _duelView;

        public PvpRealDuelModuleController(
            IPvpSetupUserProfileCommand          setupUserProfileCommand,
            IPvpDuelCommunicationService         communicationService,
            IPvpDuelFreezeDetector               freezeDetector,
            IPvpDuelFlowBuilder                  duelFlowBuilder,
            IPvpDataContext                      dataContext,
            IPvpDuelEventBus                     duelEventBus,
            IPvpTimer                            timer)
        {
            _dataContext             = dataContext;
            _timer                   = timer;

            _setupUserProfileCommand = setupUserProfileCommand;
            _freezeDetector          = freezeDetector;
            _duelEventBus            = duelEventBus;
            _communicationService    = communicationService;
            _duelFlowBuilder         = duelFlowBuilder;
        }

        protected override IDisposable[] SubscribeForMessages()
        {
            return new[]
            {
                _duelEventBus.SubscribeCallback<PvpForfeitRequestedEvent>(OnForfeitRequested),
                _duelEventBus.SubscribeCallback<PvpDuelConnectionLostEvent>(OnDuelConnectionLost),
                _duelEventBus.SubscribeCallback<PvpDuelFreezeOccurredEvent>(OnDuelFreezeOccurred),
                _duelEventBus.SubscribeCallback<PvpDuelFreezeReleasedEvent>(OnDuelFreezeReleased),
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading)
            };
        }

        protected override Task<PvpModuleOperationResult> OnLoadAsync()
        {
            _duelFlowBuilder
                .DuelStartingFlowBuilder
                .WithTask(ConnectToGameAsync, PvpDuelStartingFlowStepPriority.ConnectToGame);

            // At this point the countdown only starts the timer; profile setup joins the countdown
            // only when a PvpDuelLoadingEvent arrives.
            _duelFlowBuilder
                .DuelCountdownFlowBuilder
                .WithVoid(StartPvpTimer, PvpDuelCountdownFlowStepPriority.StartPvpTimer);

            _duelFlowBuilder
                .DuelOpponentNotFoundFlowStepBuilder
                .WithTask(DisconnectFromGameAsync, PvpDuelOpponentNotFoundFlowStepPriority.DisconnectFromGame);

            // The detector subscribes in its own constructor, so this call does not start its
            // monitoring.
            _freezeDetector.Initialize();

            return Task.FromResult(PvpModuleOperationResult.Completed);
        }

        private Task DisconnectFromGameAsync(PvpDuelFlowContext _, CancellationToken token)
        {
            return _communicationService.DisconnectAsync(token);
        }

        protected override PvpModuleOperationResult OnUnload()
        {
            return PvpModuleOperationResult.Completed;
        }

        private void OnDuelConnectionLost(PvpDuelConnectionLostEvent _)
        {
            DispatchBubblingEvent(new PvpErrorEvent(113017, "Duel connection lost"));
        }

        private void OnDuelFreezeOccurred(PvpDuelFreezeOccurredEvent _)
        {
            _duelView.ShowDisconnectionIndication();
        }

        private void OnDuelFreezeReleased(PvpDuelFreezeReleasedEvent _)
        {
            _duelView.HideDisconnectionIndication();
        }

        private void StartPvpTimer(PvpDuelFlowContext _, CancellationToken token)
        {
            // The timer counts from the server's duel start time, so elapsed values follow the
            // server clock rather than the moment this step ran.
            _timer.Start(_dataContext.Event.CurrentDuel.ServerDuelStartTime);
        }

        private void OnDuelLoading(PvpDuelLoadingEvent _)
        {
            _duelFlowBuilder
                .DuelStartingFlowBuilder
                .WithTask(ConnectToGameAsync, PvpDuelStartingFlowStepPriority.ConnectToGame);

            // SetupDuelProfiles is added before StartPvpTimer, but their order within the
            // countdown comes from the step priorities.
            _duelFlowBuilder
                .DuelCountdownFlowBuilder
                .WithVoid(SetupDuelProfiles, PvpDuelCountdownFlowStepPriority.SetupDuelProfiles)
                .WithVoid(StartPvpTimer, PvpDuelCountdownFlowStepPriority.StartPvpTimer);
        }

        private void SetupDuelProfiles(PvpDuelFlowContext _, CancellationToken token)
        {
            // Fills the view's user and opponent profile widgets from the current duel's data.
            _setupUserProfileCommand.Execute(_dataContext.Event.CurrentDuel.User, _duelView.UserProfile);
            _setupUserProfileCommand.Execute(_dataContext.Event.CurrentDuel.Opponent, _duelView.OpponentProfile);
        }

        private void OnForfeitRequested(PvpForfeitRequestedEvent _)
        {
            // The request identifies the round by the current duel's id and the player by the
            // event user's id.
            _communicationService.Send("FORFEIT", new PvpUserForfeitRequest
            {
                roundId = _dataContext.Event.CurrentDuel.Id,
                userId  = _dataContext.Event.User.UserId
            });
        }

        private async Task ConnectToGameAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            _duelView = context.DuelView;

            // The connection is tied to the controller's StopToken rather than the flow token, so
            // it is cancelled when the controller stops.
            var result = await _communicationService.ConnectAsync(StopToken);

            // A cancelled connect, or a controller that died during the await, produces no error
            // event.
            if (result.IsCancelled || IsControllerDead)
            {
                return;
            }

            var connectResult = result.Result;
            if (TryGetConnectionError(connectResult, out var err))
            {
                DispatchBubblingEvent(new PvpErrorEvent(err));
            }
        }

        private bool TryGetConnectionError(PvpDuelMessagingConnectResult result, out ReportableError error)
        {
            if (result.IsSuccessful)
            {
                error = null;
                return false;
            }

            // Only a messaging exception whose error type has an entry in the codes map gets a
            // specific code and a message naming the game id. Anything else falls back to code
            // 113010 with an empty message, including a failed result with no exception.
            if (result.Exception is MessagingException exception &&
                Errors.MessagingErrorCodesMap.TryGetValue(exception.ErrorType, out var errorCode))
            {

                error = new ReportableError(errorCode, $"Connection error. GameId: {_dataContext.Event.CurrentDuel.Matching.GameId}.", exception)
                            .WithIxtalorErrorContextBase();

            }
            else
            {
                error = new ReportableError(113010, string.Empty,
                    result.Exception);
            }

            return true;
        }
    }
}
