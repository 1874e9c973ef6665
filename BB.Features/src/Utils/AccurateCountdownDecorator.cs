/*
 * Wraps another countdown: it passes commands straight through and re-raises the countdown's
 * events with the time run through a rounding function. Updated events are throttled. One is
 * forwarded only once the rounded time has dropped by at least the update interval since the last
 * value sent out; Started and AddTime reset that baseline. Dispose detaches from the inner
 * countdown's events but does not dispose the inner countdown.
 */
using System;
using Monosyne;

namespace BB.Features.Utils
{
	public class AccurateCountdownDecorator : ICountdown
	{
		private readonly ICountdown _countdown;
		/// <summary>
		/// Identity when no function is given, so times pass through unchanged.
		/// </summary>
		private readonly Func<TimeSpan, TimeSpan> _roundingFunc;
		private readonly TimeSpan _updateInterval;
		
		/// <summary>
		/// Rounded time last sent out through Started or Updated; the throttle in
		/// OnCountdownUpdated measures against it.
		/// </summary>
		private TimeSpan _previousTimeLeft;

		public AccurateCountdownDecorator(ICountdown countdown, Func<TimeSpan, TimeSpan> roundingFunc = null, float updateIntervalMs = 1000)
		{
			_roundingFunc = roundingFunc ?? (t => t);
			_updateInterval = TimeSpan.FromMilliseconds(updateIntervalMs);
			_countdown = countdown;
			_countdown.Started += OnCountdownStarted;
			_countdown.Updated += OnCountdownUpdated;
			_countdown.Resumed += OnCountdownResumed;
			_countdown.Paused += OnCountdownPaused;
			_countdown.Stopped += OnCountdownStopped;
		}
		
		public event Action<TimeSpan> Started = _ => { };
		public event Action<TimeSpan> Updated = _ => { };
		public event Action<TimeSpan> Resumed = _ => { };
		public event Action<TimeSpan> Paused = _ => { };
		public event Action<TimeSpan> Stopped = _ => { };

		public TimeSpan TimeLeft => _roundingFunc(_countdown.TimeLeft);

		public bool Start(DateTime zeroTime)
		{
			return _countdown.Start(zeroTime);
		}

		public bool Start(TimeSpan timeLeft)
		{
			return _countdown.Start(timeLeft);
		}

		public void AddTime(TimeSpan addingTime)
		{
			_countdown.AddTime(addingTime);
			// Re-bases the throttle and always raises Updated. Added time raises the value, and
			// the decrease check in OnCountdownUpdated would otherwise hold updates back until the
			// time fell a full interval below the old baseline.
			_previousTimeLeft = TimeLeft;
			Updated(_previousTimeLeft);
		}

		public void Resume()
		{
			_countdown.Resume();
		}

		public void Pause()
		{
			_countdown.Pause();
		}

		public void Stop()
		{
			_countdown.Stop();
		}

		public void Reset()
		{
			_countdown.Reset();
		}

		public void Dispose()
		{
			_countdown.Started -= OnCountdownStarted;
			_countdown.Updated -= OnCountdownUpdated;
			_countdown.Resumed -= OnCountdownResumed;
			_countdown.Paused -= OnCountdownPaused;
			_countdown.Stopped -= OnCountdownStopped;
		}

		private void OnCountdownStarted(TimeSpan t)
		{
			// Sets the baseline so the first Updated tick is compared against the start value.
			_previousTimeLeft = _roundingFunc(t);
			Started(_previousTimeLeft);
		}

		private void OnCountdownUpdated(TimeSpan timeLeft)
		{
			var roundTimeLeft = _roundingFunc(timeLeft);
			// Only decreases count, so a rising value never passes. Example with identity
			// rounding, previous 10 s and interval 1 s: a tick at 9.4 s differs by 0.6 s and is
			// skipped, while a tick at 9.0 s differs by 1 s, is forwarded and becomes the new
			// baseline.
			if (_previousTimeLeft - roundTimeLeft >= _updateInterval)
			{
				_previousTimeLeft = roundTimeLeft;
				Updated(roundTimeLeft);
			}
		}

		private void OnCountdownResumed(TimeSpan t)
		{
			Resumed(_roundingFunc(t));
		}

		private void OnCountdownPaused(TimeSpan t)
		{
			Paused(_roundingFunc(t));
		}

		private void OnCountdownStopped(TimeSpan t)
		{
			Stopped(_roundingFunc(t));
		}
	}
	
}
