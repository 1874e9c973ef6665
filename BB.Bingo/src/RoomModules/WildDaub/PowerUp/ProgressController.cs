/*
 * Shows a wild daub progress view in the layout node "wild_daub_progress" and runs a 15-second
 * countdown. OnInitialize creates the view and two countdowns on the view's frame pulse: one
 * redraws progress every 50 ms and one shows a glow every 3000 ms. OnStart adds and shows the
 * view, subscribes the handlers, waits a 5-second lead-in, then starts both countdowns. When the
 * progress countdown stops, the controller completes. The result is Stoped if time remained and
 * Expired if none did. StopCountdown and OnStop share StopTimers, which halts both countdowns and
 * removes the handlers.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.WildDaub.PowerUp.View;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
	internal class ProgressController : ControllerWithResultBase<ProgressControllerCompleteResult>
	{
		private const int TimeS = 15;
		private const int UpdateProgressIntervalMs = 50;
		private const int UpdateGlowIntervalMs = 3000;
		/// <summary>
		/// Used both as the countdown expiration threshold and as the tick count that separates
		/// Stoped from Expired.
		/// </summary>
		private const int ExpirationTreshold = 0;

		private readonly IUiFactory _uiFactory;
		private readonly ContainerNode _progressPlaceholder;

		private Countdown _progressUpdateCountdown;
		private Countdown _glowUpdateCountdown;
		private IProgressView _view;

		private readonly TimeSpan DelayBeforeTimerStarts = TimeSpan.FromSeconds(5);

		public ProgressController(IBingoRoomLayoutView layoutView, IUiFactory uiFactory)
		{
			_progressPlaceholder = layoutView.GetNode<ContainerNode>("wild_daub_progress");
			_uiFactory = uiFactory;
		}

		public void StopCountdown()
		{
			StopTimers();
		}

		protected override void OnInitialize()
		{
			_view = _uiFactory.Create<IProgressView>(true);
			_view.SetTotalTime(TimeSpan.FromSeconds(TimeS));
			// Both countdowns are built here but receive handlers only after the view has finished
			// showing in OnStart.
			_progressUpdateCountdown = new Countdown(_view.Content.GetFramePulse(), UpdateProgressIntervalMs, ExpirationTreshold);
			_glowUpdateCountdown = new Countdown(_view.Content.GetFramePulse(), UpdateGlowIntervalMs, ExpirationTreshold);
		}

		/// <summary>
		/// async void: after each await the controller may already be stopped, so IsControllerAlive
		/// is checked before subscribing.
		/// </summary>
		protected override async void OnStart()
		{
			_progressPlaceholder.AddChild(_view);
			await _view.ShowAsync();
			if (!IsControllerAlive)
			{
				return;
			}
			_progressUpdateCountdown.Updated += OnProgressUpdated;
			_progressUpdateCountdown.Stopped += OnProgressStopped;
			_glowUpdateCountdown.Updated += GlowUpdateCountdownOnUpdated;
			await RunTimersAsync();
		}

		protected override void OnStop()
		{
			_progressPlaceholder.RemoveChild(_view);
			StopTimers();
		}

		protected override void OnDispose()
		{
			_view.Dispose();
			_progressUpdateCountdown.Dispose();
		}

		private void GlowUpdateCountdownOnUpdated(TimeSpan timeSpan)
		{
			_view.ShowGlow();
		}

		private void OnProgressUpdated(TimeSpan timeSpan)
		{
			_view.Update(timeSpan);
		}

		private void OnProgressStopped(TimeSpan timeSpan)
		{
			_view.Hide();
			// Any remaining ticks mean the countdown was stopped early. For example, 4 s left
			// gives Stoped with 4 s, while 0 ticks left gives Expired.
			var result = timeSpan.Ticks > ExpirationTreshold ? ProgressResult.Stoped : ProgressResult.Expired;
			Complete(new ProgressControllerCompleteResult(result, timeSpan));
		}

		private async Task RunTimersAsync()
		{
			// Waits the 5-second lead-in with progress shown on the view, observing StopToken; a
			// non-zero return cuts the run short before the countdowns begin.
			var extraStopTimeBeforeGameTimerStarts = await GameTimerHelper.WaitWithProgressAsync(DelayBeforeTimerStarts, _view, StopToken);
			if (extraStopTimeBeforeGameTimerStarts != TimeSpan.Zero)
			{
				// The reported time is the full 15 s plus the returned extra, so an extra of 2 s
				// reports 17 s. Neither countdown is started.
				Complete(new ProgressControllerCompleteResult(ProgressResult.Stoped, TimeSpan.FromSeconds(TimeS) + extraStopTimeBeforeGameTimerStarts));
				return;
			}
			// Both countdowns share the same end time, 15 s from now, so the glow stops together
			// with the progress bar.
			_progressUpdateCountdown.Start(Time.Now.AddSeconds(TimeS));
			_glowUpdateCountdown.Start(Time.Now.AddSeconds(TimeS));
		}

		private void StopTimers()
		{
			_progressUpdateCountdown.Stop();
			_progressUpdateCountdown.Updated -= OnProgressUpdated;
			_progressUpdateCountdown.Stopped -= OnProgressStopped;
			_glowUpdateCountdown.Updated -= GlowUpdateCountdownOnUpdated;
			_glowUpdateCountdown.Stop();
		}
	}

	/// <summary>
	/// Outcome passed to Complete: how the countdown ended and the time left at that moment.
	/// </summary>
	public class ProgressControllerCompleteResult
	{
		public readonly ProgressResult Result;
		public readonly TimeSpan RemainingTime;

		public ProgressControllerCompleteResult(ProgressResult result, TimeSpan remainingTime)
		{
			Result = result;
			RemainingTime = remainingTime;
		}
	}
}
