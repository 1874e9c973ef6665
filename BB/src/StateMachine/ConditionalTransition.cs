/*
 * Adds a runtime condition to a direct transition: a move passes only when source and target match
 * and the condition delegate returns true at that moment.
 */
using System;

namespace BB.StateMachine
{
    public sealed class ConditionalTransition<TState> : ITransition<TState>
    where TState : IComparable
    {
        private readonly Func<bool> _condition;
        private readonly DirectTransition<TState> _directTransition;

        public ConditionalTransition(TState source, TState targetState, Func<bool> condition)
        {
            _condition = condition;
            _directTransition = new DirectTransition<TState>(source, targetState);
        }

        public TState SourceState => _directTransition.SourceState;
        public TState TargetState => _directTransition.TargetState;
        /// <summary>
        /// The &amp;&amp; short-circuits, so the condition runs only for matching states.
        /// </summary>
        public bool Pass(TState source, TState target) => _directTransition.Pass(source, target) && _condition();

    }
}
