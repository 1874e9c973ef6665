/*
 * Describes one allowed move between two states; Pass accepts a requested move only when both
 * states compare equal through CompareTo.
 */
using System;

namespace BB.StateMachine
{
    public sealed class DirectTransition<TState> : ITransition<TState>
        where TState : IComparable
    {
        public DirectTransition(TState source, TState targetState)
        {
            SourceState = source;
            TargetState = targetState;
        }

        public TState SourceState { get; }
        public TState TargetState { get; }
        public bool Pass(TState source, TState target) => SourceState.CompareTo(source) == 0 && TargetState.CompareTo(target) == 0;

    }
}
