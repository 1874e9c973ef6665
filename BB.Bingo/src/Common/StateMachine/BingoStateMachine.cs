/*
 * Specializes the generic state machine so that each invalid transition reported through
 * OnInvalidTransition throws an InvalidTransitionException carrying the base class's message.
 */
using BB.Bingo.Common.Exception;
using System;
using System.Collections.Generic;
using BB.StateMachine;

namespace BB.Bingo.Common.StateMachine
{
    public class BingoStateMachine<TState> : StateMachineBase<TState>
        where TState : IComparable
    {
        public BingoStateMachine(IEnumerable<TState> states, TState zeroState) : base(states, zeroState)
        {
        }

        protected override void OnInvalidTransition(string message)
        {
            throw new InvalidTransitionException(message);
        }
    }

    /// <summary>
    /// Has default internal access and forwards its code and message to BingoGameException.
    /// </summary>
    class InvalidTransitionException : BingoGameException
    {
        public InvalidTransitionException(int errorCode, string message) : base(errorCode, message)
        {
        }

        public InvalidTransitionException(string message) : base(message)
        {
        }
    }
}
