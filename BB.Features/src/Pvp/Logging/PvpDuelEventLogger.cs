/*
 * Logs PVP duel activity. Initialize subscribes to seven duel bus messages. The start, finish and
 * matching-timeout messages go to the event stream as analytics events. The other four are
 * reported through the error handler with numeric codes, and ball-panel zero-timer is reported
 * only while the duel is unfinished. Public methods let callers log state changes, timer syncs and
 * matching hide state directly. Each entry carries the current game id when one exists. Initialize
 * must run before Dispose, since Dispose releases the subscriptions Initialize created.
 */
using System;
using System.Linq;
using BB.EventBus;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.ErrorContexts;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel.Events;
using BB.Features.Pvp.Duel.Modules.Cards.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.MonosyneExt;
using EventStream;

namespace BB.Features.Pvp.Logging
{
    internal class PvpDuelEventLogger : IPvpDuelEventLogger
    {
        /// <summary>
        /// Priority passed for four of the subscriptions; the three error subscriptions use 0
        /// instead.
        /// </summary>
        private const int LoggingPriority = -1;
        
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IErrorHandler _errorHandler;
        private readonly IPvpDataContext _context;
        private readonly IEventStream _eventStream;
        
        private IDisposable[] _subscriptions;

        public PvpDuelEventLogger(
            IPvpDuelEventBus duelEventBus,
            IErrorHandler errorHandler,
            IPvpDataContext context,
            IEventStream eventStream)
        {
            _duelEventBus = duelEventBus;
            _errorHandler = errorHandler;
            _context = context;
            _eventStream = eventStream;
        }

        public void Initialize()
        {
            // The subscription handles are stored together so Dispose can release them all in one
            // call.
            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpDuelStartDto>(OnDuelStarted, LoggingPriority),
                _duelEventBus.SubscribeCallback<PvpDuelFinishDto>(OnDuelFinished, LoggingPriority),
                _duelEventBus.SubscribeCallback<PvpPowerupBarBalanceMismatchEvent>(OnPowerupBarBalanceMismatch, LoggingPriority),
                _duelEventBus.SubscribeCallback<PvpPowerupFailedEvent>(OnUserPowerupFailed, 0),
                _duelEventBus.SubscribeCallback<PvpBallPanelZeroTimerReachedEvent>(OnBallPanelZeroTimerReached, 0),
                _duelEventBus.SubscribeCallback<PvpInvalidCardUpdateReceivedEvent>(OnInvalidCardUpdateReceived, 0),
                _duelEventBus.SubscribeCallback<PvpMatchingTimeoutDto>(OnMatchingTimeout, LoggingPriority),
            };
        }

        public void Dispose() => _subscriptions.DisposeAll();

        public void LogDuelStateChanging(PvpDuelState currentState, PvpDuelState nextState)
        {
            // SendAsync is not awaited, so logging does not block the caller. The states are sent
            // as upper-case enum names.
            _eventStream.SendAsync(GeneratedEvents.PVP_DUEL_STATE_CHANGING(
                ToUpperString(currentState),
                ToUpperString(nextState),
                GetGameId()));
        }

        public void LogTimerSynchronized(long difference, string message)
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_TIMER_SYNC(
                gameId: GetGameId(),
                timeDelta: difference,
                ixtalorMessage: message));
        }
        
        public void LogMatchingHideState(DateTime duelStartTime, DateTime currentTime)
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_MATCHING_STATE(
                gameId: GetGameId(),
                duelStartTime: duelStartTime.ToUnixMillisecondsTime(),
                currentTime: currentTime.ToUnixMillisecondsTime(),
                isSkipped: duelStartTime < currentTime
            ));
        }
        
        private static string ToUpperString(PvpDuelState state) => state.ToString().ToUpper();

        private void OnDuelFinished(PvpDuelFinishDto e)
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_DUEL_FINISHED(GetGameId()));
        }

        private void OnDuelStarted(PvpDuelStartDto e)
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_DUEL_STARTED(GetGameId(),
                _context.Event.CurrentDuel.Id,
                e.users.First(u => !_context.Event.IsCurrentUser(u.userId)).userId,
                (long) ServerTime.ClientToServerMinTimeDelta.TotalMilliseconds));
        }

        private void OnUserPowerupFailed(PvpPowerupFailedEvent e)
        {
            HandleError(113015, $"Type: {e.Type}, powerup bar value: {e.CurrentBarValue}");
        }

        private void OnPowerupBarBalanceMismatch(PvpPowerupBarBalanceMismatchEvent e)
        {
            HandleError(113014, $"Current value: {e.CurrentValue}, powerup: {e.Powerup.Type}, price: {e.Powerup.Price}");
        }

        private void OnMatchingTimeout(PvpMatchingTimeoutDto a)
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_MATCHING_TIMEOUT(GetGameId()));
        }

        /// <summary>
        /// Falls back to the literal N\A when there is no current duel or it has no matching data.
        /// </summary>
        private string GetGameId() => _context.Event.CurrentDuel?.Matching?.GameId ?? "N\\A";
        
        private void HandleError(int errorCode, string message)
        {
            // Each report gets a new PvpErrorContext attached before it is handled.
            _errorHandler.Handle(new ReportableError(errorCode, message)
                .WithErrorContext(new PvpErrorContext()));
        }

        private void OnInvalidCardUpdateReceived(PvpInvalidCardUpdateReceivedEvent e)
        {
            HandleError(113016, $"User {e.UserId} card update has daub on square {e.SquareIndex}, but number {e.BallNumber} is not called yet locally");
        }

        private void OnBallPanelZeroTimerReached(PvpBallPanelZeroTimerReachedEvent _)
        {
            // A zero timer counts as an error only while the current duel is not yet marked
            // finished.
            if (!_context.Event.CurrentDuel.IsFinished)
            {
                HandleError(113018, "Pvp timer mismatch: already finished, but there was no round finish message yet");
            }
        }
    }
}
