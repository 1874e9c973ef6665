/*
 * Counts down to an absolute moment, driven by a repeating engine timer on a frame pulse. Each
 * tick recomputes the time left from the stored zero time and the current time, so ticks that
 * arrive late do not make the count drift. When start, resume, pause or a tick finds zero or less
 * left, it stops the timer, raises Stopped with zero and clears the zero time. Updated events end
 * once the time left falls below the expiration threshold, after a final one that carries the
 * threshold value itself.
 */
using System;
using Monosyne;
using XLog;

namespace BB.Features.Utils
{
	public class Countdown : ICountdown, IDisposable
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(Countdown));

		private const float DefaultUpdateInterval = 1000;
		private const float DefaultExpirationThreshold = 1000;

		private readonly TimeSpan _expirationThreshold;
		/// <summary>
		/// Created and then stopped at once, so nothing ticks before Start.
		/// </summary>
		private readonly GameTimer _ticker;

		private readonly TimeSpan _zeroTimespan = TimeSpan.FromTicks(0);

		/// <summary>
		/// Target moment; null means not running. Most methods do nothing while it is null.
		/// </summary>
		private DateTime? _zeroTime;
		/// <summary>
		/// Cleared after the below-threshold Updated, so no more Updated events go out until Start
		/// or Resume sets it again.
		/// </summary>
		private bool _shouldUpdate;
		
		public event Action<TimeSpan> Started = _ => { };
		public event Action<TimeSpan> Updated = _ => { };
		public event Action<TimeSpan> Resumed = _ => { };
		public event Action<TimeSpan> Paused = _ => { };
		public event Action<TimeSpan> Stopped = _ => { };

		public Countdown(IFramePulse pulse, float updateInterval = DefaultUpdateInterval, float expirationThreshold = DefaultExpirationThreshold)
		{
			if(expirationThreshold < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(expirationThreshold), "Can't be less than zero");
			}
			_ticker = new GameTimer(updateInterval, pulse, GameTimer.TimerMode.Repeatable);
			_ticker.Stop();

			_expirationThreshold = TimeSpan.FromMilliseconds(expirationThreshold);

			_ticker.Elapsed += OnElapsed;
		}

		public TimeSpan TimeLeft => CalculateTimeLeft();

		public bool Start(DateTime zeroTime)
		{
			var now = Time.Now;
			var timeLeft = zeroTime.Subtract(now);

			// Only applies when already running: the new time left is summed with the running
			// countdown's remaining time. Example: with 5 s remaining and a zero time 8 s in the
			// past, the sum is -3 s, so the call returns false and leaves the running countdown
			// untouched.
			if(_zeroTime != null && timeLeft + CalculateTimeLeft(now) < _zeroTimespan)
			{
				Log.Trace("Adjusted timespan is less than zero, nothing to do");
				return false;
			}

			// A zero time at or before now stops the countdown and returns false. Stopped is
			// raised with zero even if nothing was running.
			if(TryStop(timeLeft))
			{
				Log.Trace($"Not Started, ZeroTime[{_zeroTime} is less than now]");
				return false;
			}
			
			_zeroTime = zeroTime;
			Log.Trace($"Started, ZeroTime[{_zeroTime}]");
			_shouldUpdate = true;

			// Started comes first, then an immediate Updated, then the ticker starts, so listeners
			// see a value before the first interval passes.
			Started(timeLeft);
			OnElapsedInternal(timeLeft);
			_ticker.Start();
			return true;
		}
		
		public bool Start(TimeSpan timeLeft)
		{
			// A non-positive span returns false without touching the countdown or raising
			// anything.
			return timeLeft > _zeroTimespan && Start(Time.Now + timeLeft);
		}

		public void AddTime(TimeSpan addingTime)
		{
			if(_zeroTime != null)
			{
				var newTime = _zeroTime.Value.Add(addingTime);
				// Clamped to now, so removing more time than is left makes the next tick or call
				// find zero and stop. AddTime raises no event itself.
				_zeroTime = newTime < Time.Now ? Time.Now : newTime;
			}
		}

		public void Resume()
		{
			if(_zeroTime != null)
			{
				var timeLeft = CalculateTimeLeft();
				if(!TryStop(timeLeft))
				{
					Log.Trace($"Resumed, ZeroTime[{_zeroTime}]");
					_shouldUpdate = true;

					Resumed(timeLeft);
					OnElapsedInternal(timeLeft);
					_ticker.Start();
				}
			}
		}

		public void Pause()
		{
			if(_zeroTime != null)
			{
				var timeLeft = CalculateTimeLeft();
				// Pause keeps the zero time, so real time keeps passing while paused. Resume
				// computes from the same moment and may find the countdown already expired.
				if(!TryStop(timeLeft))
				{
					Log.Trace($"Paused, ZeroTime[{_zeroTime}]");
					_ticker.Stop();

					// Sends the current value before Paused, subject to the threshold flag.
					OnElapsedInternal(timeLeft);
					Paused(timeLeft);
				}
			}
		}

		public void Stop()
		{
			if(_zeroTime != null)
			{
				Log.Trace($"Stopped, ZeroTime[{_zeroTime}]");
				var timeLeft = CalculateTimeLeft();
				OnStopped(timeLeft);
			}
		}

		public void Reset()
		{
			// Clears silently with no Stopped event, unlike Stop.
			if(_zeroTime != null)
			{
				Log.Trace($"Reset, ZeroTime[{_zeroTime}]");
				_ticker.Stop();
				_zeroTime = null;
			}
		}

		public void Dispose()
		{
			_ticker.Elapsed -= OnElapsed;
			_ticker.Stop();
		}

		private void OnElapsed()
		{
			if(_zeroTime != null)
			{
				var timeLeft = CalculateTimeLeft();
				if(!TryStop(timeLeft))
				{
					OnElapsedInternal(timeLeft);
				}
			}
			else
			{
				Log.Warn("OnElapsed was called while zero time is not set!");
			}
		}

		private void OnElapsedInternal(TimeSpan timeSpan)
		{
			if(_shouldUpdate)
			{
				// Example with a threshold of 1000 ms: at 2.4 s left Updated carries 2.4 s; at 0.6
				// s left it carries 1 s once, and further updates stop.
				if(timeSpan < _expirationThreshold)
				{
					_shouldUpdate = false;
					Updated(_expirationThreshold);
				}
				else
				{
					Updated(timeSpan);
				}
			}
		}

		private bool TryStop(TimeSpan timeSpan)
		{
			var stop = timeSpan <= _zeroTimespan;
			if(stop)
			{
				OnStopped(_zeroTimespan);
			}
			return stop;
		}

		private void OnStopped(TimeSpan timeSpan)
		{
			_ticker.Stop();
			Stopped(timeSpan);
			// Cleared last, so Stopped handlers that read TimeLeft still compute it from the old
			// zero time.
			_zeroTime = null;
		}

		private TimeSpan CalculateTimeLeft(DateTime? fromTime = null)
		{
			// Zero when no target is set. Negative values pass through when the target is already
			// past.
			return _zeroTime?.Subtract(fromTime ?? Time.Now) ?? _zeroTimespan;
		}
	}
}
