/*
 * Registers one unconditional transition from the source to each listed target, in order; an empty
 * target list registers nothing.
 */
using System;

namespace BB.StateMachine
{
    public static class StateMachineExtensions
    {
        public static void RegisterTransitions<TState>(this IStateMachine<TState> stateMachine, TState source, params TState[] targets) 
            where TState : IComparable
        {
            foreach (var target in targets)
            {
                stateMachine.RegisterTransition(new DirectTransition<TState>(source, target));
            }
        }
    }
}
