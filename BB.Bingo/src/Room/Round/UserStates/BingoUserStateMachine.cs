/*
 * Wraps a generic state machine for the user's round state: it registers the allowed direct
 * transitions in its constructor and copies each accepted move into the game state manager.
 * ToState reports an illegal transition and then, depending on a room setting, either throws
 * BingoGameException for the caller to handle or forces the requested state anyway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.StateMachine;
using BB.Bingo.Room.Common.Settings;
using BB.Features.BingoGame;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using BB.StateMachine;
using XLog;

namespace BB.Bingo.Room.Round.UserStates
{
    internal class BingoUserStateMachine : IBingoUserStateMachine
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BingoUserStateMachine), LogCategory.Bingo);

        public BingoUserState State => _stateMachine.State;

        private readonly IErrorHandler _errorHandler;
        private readonly IBingoRoomSettings _bingoRoomSettings;
        private readonly IBingoGameStateManager _bingoGameStateManager;
        private readonly IStateMachine<BingoUserState> _stateMachine;

        /// <summary>
        /// The user's round cycle: Initial in the room, Queued or granted (WaitToStart) after a
        /// buy-in, Available once the round config arrives, None after the round's rewards, and
        /// Initial again when the round summary is done.
        /// </summary>
        public BingoUserStateMachine(IErrorHandler errorHandler, IBingoRoomSettings bingoRoomSettings, IBingoGameStateManager bingoGameStateManager)
        {
            _errorHandler = errorHandler;
            _bingoRoomSettings = bingoRoomSettings;
            _bingoGameStateManager = bingoGameStateManager;
            // Every enum value is a valid state, and the machine starts in Undefined.
            _stateMachine = new BingoStateMachine<BingoUserState>(Enum.GetValues(typeof(BingoUserState)).Cast<BingoUserState>().ToArray(), BingoUserState.Undefined);

            // Only the listed source–target pairs are legal; for example, Initial to Available
            // skips the buy-in, so ToState gets an InvalidTransitionException.
            RegisterStateTransitions(BingoUserState.Undefined, new[] { BingoUserState.Initial });
            RegisterStateTransitions(BingoUserState.Initial, new[] { BingoUserState.Queued, BingoUserState.WaitToStart });
            RegisterStateTransitions(BingoUserState.Queued, new[] { BingoUserState.WaitToStart });
            RegisterStateTransitions(BingoUserState.WaitToStart, new[] { BingoUserState.Available });
            RegisterStateTransitions(BingoUserState.Available, new[] { BingoUserState.None });
            RegisterStateTransitions(BingoUserState.None, new[] { BingoUserState.Initial });
        }

        public void ToState(BingoUserState state)
        {
            try
            {
                _stateMachine.ToState(state);
                // The game state manager is updated only after the machine accepts the move.
                _bingoGameStateManager.SetUserState(state);
            }
            catch (InvalidTransitionException ex)
            {
                var reportableError = new ReportableError(30026, ex.Message);
                _errorHandler.Handle(reportableError);
                // In hard mode the state is left unchanged and the exception propagates;
                // TrySetUserState catches it and raises it as a room error.
                if (_bingoRoomSettings.IsHardUserStatesBehaviorActive)
                {
                    throw new BingoGameException(30026, ex.Message);
                }
                else
                {
                    // In soft mode the state is assigned directly, bypassing the transition rules,
                    // so the machine and the game state manager still end on the requested state
                    // after the report.
                    _stateMachine.State = state;
                    _bingoGameStateManager.SetUserState(state);
                }
            }
        }

        private void RegisterStateTransitions(BingoUserState source, IReadOnlyCollection<BingoUserState> targets)
        {
            foreach (var target in targets)
            {
                var transition = new DirectTransition<BingoUserState>(source, target);
                _stateMachine.RegisterTransition(transition);
            }
        }
    }
}
