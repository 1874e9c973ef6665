/*
 * Moves the duel through its states and runs a flow for each state entered. ToStateAsync first
 * records the transition on an inner PvpStateMachine, so the state changes at once, and an
 * InvalidOperationException from that step raises InvalidTransitionRequested instead of
 * propagating. It then builds and runs the flow for the new state. A one-slot semaphore makes the
 * flows run one after another, so a transition requested while a flow runs waits for it. Every
 * flow gets its token from one source linked to the caller's token, which StopRunningState
 * cancels.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Flow;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Pvp.Logging;
using BB.StateMachine;
using BB.Utils;
using Core;
using XLog;

namespace BB.Features.Pvp.Duel
{
    internal class PvpDuelStateMachine : IPvpDuelStateMachine
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("PvpDuelStateMachine");

        /// <summary>
        /// Linked to the constructor token; each flow takes the current Token when its transition
        /// starts.
        /// </summary>
        private readonly RepeatableLinkedCancellationTokenSource _cts;
        private readonly IPvpDuelFlowBuilder _flowBuilder;
        private readonly PvpDuelFlowContext _context;
        private readonly IPvpDuelEventLogger _duelEventLogger;

        /// <summary>
        /// One slot, so only one state flow runs at a time.
        /// </summary>
        private readonly SemaphoreSlim _stateSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Lists the allowed states and starts in Undefined; the constructor registers the allowed
        /// transitions.
        /// </summary>
        private readonly IStateMachine<PvpDuelState> _stateMachine = new PvpStateMachine(
            new[]
            {
                PvpDuelState.Undefined,
                PvpDuelState.Starting,
                PvpDuelState.Countdown,
                PvpDuelState.InProgress,
                PvpDuelState.Finishing,
                PvpDuelState.OpponentNotFound
            },
            PvpDuelState.Undefined
        );

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event System.Action<ReportableError> InvalidTransitionRequested = error => { };

        public PvpDuelStateMachine(
            CancellationToken token,
            PvpDuelFlowContext context,
            IPvpDuelFlowBuilder flowBuilder,
            IPvpDuelEventLogger duelEventLogger
        )
        {
            _cts = new RepeatableLinkedCancellationTokenSource(token);
            _flowBuilder = flowBuilder;
            _duelEventLogger = duelEventLogger;
            _context = context;

            // Undefined goes to Starting or Finishing; Starting to OpponentNotFound, Countdown or
            // Finishing; Countdown to InProgress or Finishing; InProgress only to Finishing. For
            // example, Starting, Countdown, InProgress, Finishing is legal, while Starting
            // straight to InProgress is rejected.
            _stateMachine.RegisterTransitions(PvpDuelState.Undefined, PvpDuelState.Starting, PvpDuelState.Finishing);
            _stateMachine.RegisterTransitions(PvpDuelState.Starting, PvpDuelState.OpponentNotFound, PvpDuelState.Countdown, PvpDuelState.Finishing);
            _stateMachine.RegisterTransitions(PvpDuelState.Countdown, PvpDuelState.InProgress, PvpDuelState.Finishing);
            _stateMachine.RegisterTransitions(PvpDuelState.InProgress, PvpDuelState.Finishing);
            _stateMachine.RegisterTransitions(PvpDuelState.Finishing, default(PvpDuelState));
            _stateMachine.RegisterTransitions(PvpDuelState.OpponentNotFound, default(PvpDuelState));
        }

        public async Task ToStateAsync(PvpDuelState state)
        {
            try
            {
                // Both logs are written before ToState, so a rejected transition is logged as
                // well.
                Log.Info($"Changing state from {_stateMachine.State} to {state}");
                _duelEventLogger.LogDuelStateChanging(_stateMachine.State, state);
                _stateMachine.ToState(state);
            }
            catch (System.InvalidOperationException e)
            {
                // Listeners such as the duel controller complete as failed, and no flow runs for
                // the rejected state.
                InvalidTransitionRequested(new ReportableError(113004, e.Message));
                return;
            }

            await OnStateChangingAsync(state);
        }

        public void StopRunningState()
        {
            // Cancels the token held by the running flow and by any transition still waiting on
            // the semaphore.
            _cts.Cancel();
        }

        private async Task OnStateChangingAsync(PvpDuelState state)
        {
            // The token is read once, before the wait, so the wait and the flow share the same
            // token.
            var token = _cts.Token;
            using (await _stateSemaphore.LockAsync(token))
            {
                // Each state builds its flow from its own builder with a fixed name and the shared
                // context; Undefined runs nothing, and any other value throws
                // ArgumentOutOfRangeException.
                switch (state)
                {
                    case PvpDuelState.Starting:
                        await _flowBuilder.DuelStartingFlowBuilder.Build("DUEL_STARTING", _context, token).RunAsync();
                        break;

                    case PvpDuelState.Countdown:
                        await _flowBuilder.DuelCountdownFlowBuilder.Build("DUEL_COUNTDOWN", _context, token).RunAsync();
                        break;

                    case PvpDuelState.InProgress:
                        await _flowBuilder.DuelInProgressFlowBuilder.Build("DUEL_IN_PROGRESS", _context, token).RunAsync();
                        break;

                    case PvpDuelState.Finishing:
                        await _flowBuilder.DuelFinishedFlowStepBuilder.Build("DUEL_FINISHED", _context, token).RunAsync();
                        break;

                    case PvpDuelState.OpponentNotFound:
                        await _flowBuilder.DuelOpponentNotFoundFlowStepBuilder.Build("OPPONENT_NOT_FOUND", _context, token).RunAsync();
                        break;

                    case PvpDuelState.Undefined:
                        break;

                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
