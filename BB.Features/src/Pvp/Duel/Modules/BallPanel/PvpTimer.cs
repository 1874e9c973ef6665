/*
 * Drives interval callbacks from a looping game timer. On each tick it adds the real milliseconds
 * since the last tick to a running total and passes that total to every callback. A callback runs
 * its function only once more than its interval has passed since its last success. It records the
 * time only when the function returns true, so a false result is tried again on the next tick.
 * Stop unsubscribes and sets the total and every callback back to zero.
 */
using System;
using Monosyne;

#nullable enable

namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    internal class PvpTimer
    {
        private readonly PvpTimerCallback[] _conditionalCallbacks;
        private readonly GameTimer _timer;
        private DateTime _lastTickTime;
        private int _timeFromStartMs;

        public PvpTimer(int baseIntervalMs, IFramePulse framePulse, params PvpTimerCallback[] conditionalCallbacks)
        {
            _conditionalCallbacks = conditionalCallbacks;
            _timer = new GameTimer(baseIntervalMs, framePulse, GameTimer.TimerMode.Loop);
        }

        public void Start()
        {
            _timer.Elapsed += OnTick;
            _lastTickTime = Time.Now;
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
            _timer.Elapsed -= OnTick;
            Reset();
        }

        private void OnTick()
        {
            var now = Time.Now;
            // Real elapsed time is added rather than the base interval, so late frames count in
            // full. Ticks at 1000 and 2600 ms after start give totals of 1000 and then 2600.
            _timeFromStartMs += (int) now.Subtract(_lastTickTime).TotalMilliseconds;
            _lastTickTime = now;
            foreach (var callback in _conditionalCallbacks)
            {
                callback.Invoke(_timeFromStartMs);
            }
        }

        private void Reset()
        {
            _timer.Reset();
            _timeFromStartMs = 0;
            foreach (var callback in _conditionalCallbacks)
            {
                callback.Reset();
            }
        }
    }

    public class PvpTimerCallback
    {
        private readonly Func<int, bool> _callback;
        private readonly int _intervalMs;
        private int _lastInvokeTimeMs;

        public PvpTimerCallback(int intervalMs, Func<int, bool> callback)
        {
            _intervalMs = intervalMs;
            _callback = callback;
        }

        public void Invoke(int timeFromStartMs)
        {
            // The test is strictly greater than the interval. With interval 500 and last invoke 0,
            // a total of 500 does not fire but 520 does, and 520 becomes the new last invoke.
            if (timeFromStartMs - _lastInvokeTimeMs > _intervalMs && _callback.Invoke(timeFromStartMs))
            {
                _lastInvokeTimeMs = timeFromStartMs;
            }
        }

        public void Reset() => _lastInvokeTimeMs = 0;
    }
}
