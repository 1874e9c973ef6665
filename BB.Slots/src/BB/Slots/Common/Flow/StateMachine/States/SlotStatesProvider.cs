/*
 * Looks up slot states by type in a fixed array and returns the first match. GetState throws
 * InvalidOperationException when nothing matches, while TryGetState returns false.
 */
using System.Linq;
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine.States
{
	internal class SlotStatesProvider : ISlotStatesProvider
	{
		private readonly ISlotState[] _states;

		public SlotStatesProvider(ISlotState[] states)
		{
			_states = states;
		}

		public TState GetState<TState>() where TState : ParallelState, ISlotState
		{
			return _states.OfType<TState>().First();
		}

		public bool TryGetState<TState>(out TState state) where TState : ParallelState, ISlotState
		{
			state = _states.OfType<TState>().FirstOrDefault();
			return state != null;
		}
	}
}
