/*
 * State machine over comparable states, with registered transitions, a settable state and a
 * ToState call.
 */
using System;

namespace BB.StateMachine
{
    public interface IStateMachine<TState> where TState : IComparable
    {
        TState State { get; set; }
        void RegisterTransition(ITransition<TState> transition);
        void ToState(TState state);
    }
}
