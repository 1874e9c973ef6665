/*
 * Owns a Countdown and relays its start, update and stop events to a view. After the view has been
 * told the countdown ended, it raises its own parameterless Stopped. Dispose detaches from and
 * disposes the countdown it created.
 */
using System;
using Monosyne;

namespace BB.Features.Utils
{
	public class CountdownBehavior : IDisposable
	{
		private const float DefaultUpdateInterval = 1000;
		private const float DefaultExpirationThreshold = 1000;
		
		private readonly ICountdownView _view;
		private readonly Countdown _countdown;

		public event Action Stopped = () => { };

		public CountdownBehavior(IFramePulse framePulse, ICountdownView view, float updateInterval = DefaultUpdateInterval,
			float expirationThreshold = DefaultExpirationThreshold)
		{
			_view = view;
			// Created here and never exposed, so this class controls its whole lifetime.
			_countdown = new Countdown(framePulse, updateInterval, expirationThreshold);
			_countdown.Started += OnStarted;
			_countdown.Updated += OnUpdated;
			_countdown.Stopped += OnStopped;
		}

		public bool Start(DateTime time)
		{
			return _countdown.Start(time);
		}

		public void Stop()
		{
			_countdown.Stop();
		}

		public void Pause()
		{
			_countdown.Pause();
		}

		public void Dispose()
		{
			_countdown.Started -= OnStarted;
			_countdown.Updated -= OnUpdated;
			_countdown.Stopped -= OnStopped;
			_countdown.Dispose();
		}

		private void OnStarted(TimeSpan timeSpan)
		{
			_view.OnStarted();
		}

		private void OnUpdated(TimeSpan timeSpan)
		{
			_view.OnUpdated(timeSpan);
		}

		/// <summary>
		/// The view is told first, then Stopped listeners. This also runs when Start is given a
		/// moment already past.
		/// </summary>
		private void OnStopped(TimeSpan timeSpan)
		{
			_view.OnEnded();
			Stopped();
		}
	}
}
