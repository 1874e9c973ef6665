/*
 * Records state and transition registrations as deferred actions and replays them in Configure
 * against a states provider and a container. All states are added before any transition is wired,
 * whatever order the Add calls came in. A transition whose source or target state the provider
 * lacks is skipped without error.
 */
using System;
using System.Collections.Generic;
using BB.Slots.Common.Flow.StateMachine.Events;
using BB.Slots.Common.Flow.StateMachine.States;
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine.Common
{
	internal class SlotStateMachineConfigurator : ISlotStatesConfigurator, ISlotStateMachineConfigurator
	{
		private readonly List<Action<ISlotStatesContainer, ISlotStatesProvider>> _statesActions;
		private readonly List<Action<ISlotStatesProvider>> _transitionsActions;

		public SlotStateMachineConfigurator()
		{
			_statesActions = new List<Action<ISlotStatesContainer, ISlotStatesProvider>>();
			_transitionsActions = new List<Action<ISlotStatesProvider>>();
		}

		public void AddState<TState>() where TState : ParallelState, ISlotState
		{
			_statesActions.Add((sm, sp) =>
			{
				var state = sp.GetState<TState>();
				sm.AddState(state);
			});
		}

		/// <summary>
		/// Generic order is event, target, source; swapping TTarget and TSource reverses the
		/// direction of the transition.
		/// </summary>
		public void AddTransition<TEvent, TTarget, TSource>()
			where TEvent : ISlotEvent where TTarget : ParallelState, ISlotState where TSource : ParallelState, ISlotState
		{
			_transitionsActions.Add(sp =>
			{
				// If either state is missing from the provider, nothing is added and no error is
				// raised.
				if (sp.TryGetState<TTarget>(out var targetState) &&
				    sp.TryGetState<TSource>(out var sourceState))
				{
					// The transition lives on the source state and fires when a TEvent arrives
					// there.
					sourceState.AddTransition(new SlotTransition<TEvent>(targetState, sourceState));
				}
			});
		}

		public void Configure(ISlotStatesContainer stateMachine, ISlotStatesProvider slotStatesProvider)
		{
			// States are attached to the machine before any transitions are added to them.
			foreach (var action in _statesActions)
				action(stateMachine, slotStatesProvider);
			foreach (var action in _transitionsActions)
				action(slotStatesProvider);
		}
	}
}
