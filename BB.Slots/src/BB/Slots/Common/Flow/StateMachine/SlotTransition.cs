/*
 * Transition that fires on any event of type TEvent. Its action holds the machine until the source
 * slot state has exited. The action is created lazily as a WaitAction, and its Skip is set once
 * the source raises StateExited, or at once if the source is already inactive.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Actions;
using BB.Slots.Common.Flow.StateMachine.Events;
using BB.Slots.Common.Flow.StateMachine.States;
using Core.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Events;
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine
{
	internal class SlotTransition<TEvent> : AbstractTransition where TEvent : ISlotEvent
	{
		public SlotTransition(AbstractState targetState, BaseState sourceState) : base(targetState, sourceState)
		{
			Action = new LazyAction(CreateTransitionAction);
		}

		/// <summary>
		/// Matches by type, so subclasses of TEvent also trigger the transition.
		/// </summary>
		public override bool EventTest(Event e)
		{
			return e is TEvent;
		}

		private AbstractIntervalAction CreateTransitionAction()
		{
			var sourceState = (ISlotState) SourceState;
			var waitExitAction = new WaitAction();
			WaitForExitedAsync(sourceState, waitExitAction).AvoidUnobserved();
			return waitExitAction;
		}

		private static async Task WaitForExitedAsync(ISlotState sourceState, WaitAction waitExitAction)
		{
			if (sourceState.IsActive)
			{
				// A default token is passed, so this wait is not cancelled by DoStop.
				await TaskUtils.FromEvent(a => { sourceState.StateExited += a; }, a => { sourceState.StateExited -= a; }, default);
			}

			waitExitAction.Skip = true;
		}
	}
}
