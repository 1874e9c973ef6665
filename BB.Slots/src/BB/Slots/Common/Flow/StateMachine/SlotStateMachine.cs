/*
 * Exclusive root state that hosts the slot states. The constructor and AddState give each state
 * the city container's frame pulse and make this machine its parent. DoStart hands every child
 * slot state a new cancellation token before starting, and DoStop cancels it before stopping.
 * Events sent while the machine is not started are dropped. SendEventAsync lets a caller await the
 * entry of the state that takes over an event.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.States;
using BB.Slots.Common.Flow.StateMachine.Events;
using BB.Slots.Common.Flow.StateMachine.States;
using Core.Utils;
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine
{
	internal class SlotStateMachine : ExclusiveState, ISlotStateMachine, ISlotStatesContainer
	{
		private CancellationTokenSource _tokenSource;
		public bool IsStarted { get; private set; }

		public SlotStateMachine(ISlotStatesProvider slotStatesProvider, ISlotScenesProvider slotScenesProvider)
		{
			FramePulse = slotScenesProvider.CityContainer.GetFramePulse();
			// SlotEnterState is attached here in the constructor rather than through AddState.
			var enterState = (AbstractState) slotStatesProvider.GetState<SlotEnterState>();
			enterState.FramePulse = FramePulse;
			enterState.ParentState = this;
		}

		public void DoStart()
		{
			_tokenSource = new CancellationTokenSource();
			// Only children present at this point get the token; a state attached later keeps
			// whatever token it already had.
			foreach (var slotState in Children.OfType<ISlotState>())
				slotState.WithCancellationToken(_tokenSource.Token);
			Start();
			IsStarted = true;
		}

		public void DoStop()
		{
			_tokenSource?.Cancel();
			Stop();
			IsStarted = false;
		}

		public void SendEvent(ISlotEvent slotEvent)
		{
			// Before DoStart or after DoStop the event is ignored.
			if (IsStarted)
				SendEvent(slotEvent as Monosyne.Events.Event);
		}

		public Task SendEventAsync(ISlotEvent slotEvent)
		{
			if (IsStarted)
			{
				var activeStates = GetActiveStates().OfType<ISlotState>().ToArray();
				// The current state is the active one that accepts the event or, if none does, the
				// single active state; with several active non-accepting states it is null.
				var currentState = activeStates.FirstOrDefault(s => s.AcceptsEvent(slotEvent)) ??
				                   (activeStates.Length == 1 ? activeStates.First() : null);
				SendEvent(slotEvent as Monosyne.Events.Event);
				// The next state is a different active state that accepts the event after it has
				// been handled, such as a transition target that has just been entered.
				var nextState = GetActiveStates().OfType<ISlotState>().FirstOrDefault(s => s != currentState && s.AcceptsEvent(slotEvent));
				// The returned task waits for nextState's StateEntered, and only when a
				// different accepting state is active after sending. Otherwise it completes at
				// once.
				if (currentState != null && nextState != null)
				{
					return TaskUtils.OperationResultFromEvent(a => { nextState.StateEntered += a; }, a => { nextState.StateEntered -= a; },
						_tokenSource.Token);
				}
			}

			return (Task<object>) TaskUtils.CompletedTask;
		}

		/// <summary>
		/// Attaching means setting FramePulse and ParentState, the same steps the constructor takes
		/// for SlotEnterState.
		/// </summary>
		public void AddState<TState>(TState state) where TState : ParallelState, ISlotState
		{
			state.FramePulse = FramePulse;
			state.ParentState = this;
		}
	}
}
