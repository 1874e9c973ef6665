/*
 * A transition from a source state to a target state, with a Pass check.
 */
using System;

namespace BB.StateMachine
{
	public interface ITransition<TState> where TState : IComparable
	{
		TState SourceState { get; }
		TState TargetState { get; }

		bool Pass(TState source, TState target);
	}
}
