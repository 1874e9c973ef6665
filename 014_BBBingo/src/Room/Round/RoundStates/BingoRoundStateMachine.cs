using System.Collections.Generic;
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
    /// <summary>
    /// Wraps the round state machine so an invalid transition is reported instead of simply
    /// failing.
    /// </summary>
    internal class BingoRoundStateMachine : IBingoRoundStateMachine
    {
        private static readonly Logger Log =
            LogManager.Default.GetLogger(nameof(BingoRoundStateMachine), LogCategory.Bingo);

        private readonly IErrorHandler _errorHandler;
        private readonly IBingoRoomSettings _bingoRoomSettings;
        private readonly IStateMachine<BingoRoundState> _stateMachine;

        public BingoRoundState State => _stateMachine.State;

        public void ToState(BingoRoundState state)
        {
            try
            {
                _stateMachine.ToState(state);
            }
            catch (InvalidTransitionException ex)
            {
                var error = new Features.ErrorHandling.ErrorReporter.ReportableError(30025, ex.Message);
                _errorHandler.Handle(error);
                // In hard mode the error is thrown; otherwise the state is forced to the target so
                // client and service stay in step.
                if (_bingoRoomSettings.IsHardRoundStatesBehaviorActive)
                {
                    throw new BingoGameException(30025, ex.Message);
                }
                
                _stateMachine.State = state;
            }
        }

        /// <summary>
        /// Registers a direct transition from the source to each target; an empty collection
        /// registers none.
        /// </summary>
        private void RegisterStateTransitions(BingoRoundState source, IReadOnlyCollection<BingoRoundState> targets)
        {
            foreach (var transition in targets)
            {
                _stateMachine.RegisterTransition(new DirectTransition<BingoRoundState>(source, transition));
            }
        }
    }
}
