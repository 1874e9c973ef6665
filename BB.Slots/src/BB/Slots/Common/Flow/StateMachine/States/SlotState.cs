/*
 * Base for slot states that run async work on entry and exit. OnEntered marks the state active,
 * awaits OnEnteredAsync when the event is a TEnter, then completes the base entry and raises
 * StateEntered. OnExit does the same with TExit and StateExited, and clears IsActive last. If the
 * token is cancelled during the awaited work, the base call and the event are skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.StateMachine.Events;
using Monosyne.Events;
using Monosyne.Fsm;
using XLog;

namespace BB.Slots.Common.Flow.StateMachine.States
{
	internal abstract class SlotState<TEnter, TExit> : ParallelState, ISlotState where TEnter : class, ISlotEvent where TExit : class, ISlotEvent
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("SlotState");

		protected const string OnEnterSlotStateId = "slot_state_enter";

		public bool IsActive { get; private set; }

		/// <summary>
		/// Both events start with an empty handler, so raising them needs no null check.
		/// </summary>
		public event Action StateEntered = () => { };

		public event Action StateExited = () => { };

		protected CancellationToken Token;

		protected SlotState()
		{
		}

		public void WithCancellationToken(CancellationToken token)
		{
			Token = token;
		}

		public bool AcceptsEvent(ISlotEvent slotEvent)
		{
			return slotEvent is TEnter || slotEvent is TExit;
		}

		protected override async void OnEntered(Event e)
		{
			// A second entry while the state is active is ignored.
			if (IsActive)
				return;
			IsActive = true;
			Log.Info($"Entering {GetType().Name}...");
			// Events of other types skip the async work and go straight to the base entry.
			if (e is TEnter slotEvent)
			{
				await OnEnteredAsync(slotEvent);
				if (Token.IsCancellationRequested)
					return;
			}

			base.OnEntered(e);
			StateEntered();
			Log.Info($"Entered {GetType().Name}.");
		}

		protected override async void OnExit(Event e)
		{
			if (!IsActive)
				return;
			Log.Info($"Exiting {GetType().Name}...");
			if (e is TExit slotEvent)
			{
				await OnExitAsync(slotEvent);
				if (Token.IsCancellationRequested)
					return;
			}

			base.OnExit(e);
			StateExited();
			// IsActive is cleared after StateExited, so handlers still see the state as active.
			IsActive = false;
			Log.Info($"Exited {GetType().Name}.");
		}

		protected abstract Task OnEnteredAsync(TEnter enterEvent);

		protected abstract Task OnExitAsync(TExit exitEvent);
	}
}
