/*
 * Drives a countdown timer's state machine: a start state, numbered second states played from the
 * highest down to zero, and a default state for reset.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Bingo.Common.MiniGame.Timer
{
	public class TimerComponent : ITimerComponent
	{
		private const string DefaultState = "default";
		private const string StartState = "start";
		private const string SecondsStateFormat = "sec_{0}";

		private readonly IControlComponentHolder _view;

		public TimerComponent(IControlComponentHolder view)
		{
			_view = view;
		}

		public float GetTimerDurationMs(out int secondsStates)
		{
			// The total is the start state plus each consecutive sec_N from sec_0 upward, and the
			// first missing index stops the count; with sec_0 to sec_2 present, secondsStates is
			// 3.
			float timerDurationMs = _view.FindStateDuration(StartState);
			secondsStates = 0;
			int i = 0;
			var state = _view.StateMachine.FindStateById(string.Format(SecondsStateFormat, i++));
			while (state != null)
			{
				timerDurationMs += state.EnterAction.DurationInMilliseconds;
				secondsStates++;
				state = _view.StateMachine.FindStateById(string.Format(SecondsStateFormat, i++));
			}
			return timerDurationMs;
		}
		
		public Task ShowTimerAsync() => _view.ToStateAsync(StartState);

		public async Task StartTimerAsync(CancellationToken token, int timerSecondStatesCount)
		{
			for (var sec = timerSecondStatesCount - 1; 0 <= sec; sec--)
			{
				// Cancellation is checked only between states, so a state that has already started
				// always finishes first.
				if (token.IsCancellationRequested)
				{
					return;
				}
				await _view.ToStateAsync(string.Format(SecondsStateFormat, sec));
			}
		}

		public Task ResetAsync() => _view.ToStateAsync(DefaultState);
	}
}
