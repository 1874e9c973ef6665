/*
 * Keeps the client's view of the current bingo round phase by wrapping a generic state machine
 * built over every BingoRoundState value and starting at UNDEFINED. The constructor registers the
 * allowed direct transitions once, and afterwards callers move the round only through ToState. If
 * the inner machine rejects a move, the move is reported to the error handler and then either
 * thrown as a game exception or forced through, depending on a room setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.StateMachine;
using BB.Bingo.Room.Common.Settings;
using BB.Features.BingoGame;
using BB.Features.ErrorHandling;
using BB.Logging;
using BB.StateMachine;
using XLog;

namespace BB.Bingo.Room.Round.RoundStates
{
    internal class BingoRoundStateMachine : IBingoRoundStateMachine
    {
        private static readonly Logger Log =
            LogManager.Default.GetLogger(nameof(BingoRoundStateMachine), LogCategory.Bingo);

        private readonly IErrorHandler _errorHandler;
        private readonly IBingoRoomSettings _bingoRoomSettings;
        private readonly IStateMachine<BingoRoundState> _stateMachine;

        public BingoRoundState State => _stateMachine.State;

        /// <summary>
        /// The round state follows the server's room updates and state changes. UNDEFINED is the
        /// state before the first of them; the room can be entered in any phase of a round. A room
        /// update repeats the current status, so each phase may also go to itself.
        /// </summary>
        public BingoRoundStateMachine(IErrorHandler errorHandler, IBingoRoomSettings bingoRoomSettings)
        {
            _errorHandler = errorHandler;
            _bingoRoomSettings = bingoRoomSettings;
            // Every enum value becomes a known state, including values such as NONE that get no
            // transitions below.
            _stateMachine = new BingoStateMachine<BingoRoundState>(Enum.GetValues(typeof(BingoRoundState)).Cast<BingoRoundState>().ToArray(), BingoRoundState.UNDEFINED);

            RegisterStateTransitions(BingoRoundState.UNDEFINED, new[] { BingoRoundState.WAITING, BingoRoundState.COUNTDOWN, BingoRoundState.Running, BingoRoundState.Finished, BingoRoundState.Completed });
            RegisterStateTransitions(BingoRoundState.WAITING, new[] { BingoRoundState.WAITING, BingoRoundState.COUNTDOWN });
            RegisterStateTransitions(BingoRoundState.COUNTDOWN, new[] { BingoRoundState.COUNTDOWN, BingoRoundState.Running });
            RegisterStateTransitions(BingoRoundState.Running, new[] { BingoRoundState.Running, BingoRoundState.Finished });
            RegisterStateTransitions(BingoRoundState.Finished, new[] { BingoRoundState.Finished, BingoRoundState.Completed });
            // Completed leads to WAITING or COUNTDOWN, which closes the cycle WAITING, COUNTDOWN,
            // Running, Finished, Completed for the next round.
            RegisterStateTransitions(BingoRoundState.Completed, new[] { BingoRoundState.Completed, BingoRoundState.WAITING, BingoRoundState.COUNTDOWN });
        }

        public void ToState(BingoRoundState state)
        {
            try
            {
                _stateMachine.ToState(state);
            }
            catch (InvalidTransitionException ex)
            {
                // The failure is reported under code 30025 in both modes, before the setting
                // decides what happens next.
                var error = new Features.ErrorHandling.ErrorReporter.ReportableError(30025, ex.Message);
                _errorHandler.Handle(error);
                if (_bingoRoomSettings.IsHardRoundStatesBehaviorActive)
                {
                    // In hard mode the caller gets the exception and the direct assignment below
                    // is skipped.
                    throw new BingoGameException(30025, ex.Message);
                }
                
                // In lenient mode the state is assigned directly, skipping the registered rules,
                // so the round still follows the server after an unexpected jump such as WAITING
                // straight to Running.
                _stateMachine.State = state;
            }
        }

        private void RegisterStateTransitions(BingoRoundState source, IReadOnlyCollection<BingoRoundState> targets)
        {
            foreach (var transition in targets)
            {
                _stateMachine.RegisterTransition(new DirectTransition<BingoRoundState>(source, transition));
            }
        }
    }
}
