/*
 * Holds a current state taken from a fixed set and changes it through ToState only along
 * registered transitions. Membership checks use CompareTo equality, and subclasses decide what a
 * rejected move does through OnInvalidTransition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.StateMachine
{
    public abstract class StateMachineBase<TState> : IStateMachine<TState>
        where TState : IComparable
    {
        private readonly IEnumerable<TState> _states;
        private readonly IList<ITransition<TState>> _transitions = new List<ITransition<TState>>();
        private TState _state;

        public StateMachineBase(IEnumerable<TState> states, TState zeroState)
        {
            _states = states;
            // Goes through the setter, so a zero state outside the set throws from the
            // constructor.
            State = zeroState;
        }

        public TState State
        {
            get => _state;
            set
            {
                // Assigning State directly checks membership only and skips the transition rules.
                if (!IsStateRegistered(value))
                    throw new InvalidOperationException($"Trying to set unregistered state: {value}.");
                _state = value;
            }
        }

        public void RegisterTransition(ITransition<TState> transition)
        {
            if (!IsStateRegistered(transition.SourceState) || !IsStateRegistered(transition.TargetState))
                throw new InvalidOperationException($"Can't register transition for undefined state {transition.SourceState}.");
            _transitions.Add(transition);
        }

        public void ToState(TState state)
        {
            // Any registered transition whose Pass accepts the pair allows the move; otherwise
            // only the callback runs and State stays unchanged, which is also what happens before
            // any transition is registered.
            if (!IsTransitionValid(State, state))
            {
                OnInvalidTransition($"Transition for states: {State} -> {state} hasn't been registered.");
                return;
                
            }
            State = state;
        }

        protected abstract void OnInvalidTransition(string message);

        private bool IsStateRegistered(TState state)
        {
            return _states.Any(s => s.CompareTo(state) == 0);
        }

        private bool IsTransitionValid(TState from, TState to)
        {
            return _transitions.Any(r => r.Pass(@from, to));
        }
    }
}
