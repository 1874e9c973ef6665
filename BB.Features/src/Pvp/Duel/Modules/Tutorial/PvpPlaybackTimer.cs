/*
 * Runs a millisecond clock that advances on every frame pulse and passes the elapsed time to
 * registered callbacks. Start subscribes to the pulse and seeds the clock with the time already
 * passed since zeroTime; each tick then adds the wall-clock time since the previous tick. Pauses
 * are counted, so nested pauses need the same number of resumes. PauseModal ties one pause to a
 * disposable handle whose disposal resumes.
 */
using System;
using System.Collections.Generic;
using BB.Features.Pvp.Duel.Timer;
using BB.Features.Utils;
using BB.Features.Utils.TimeServices;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
  internal class PvpPlaybackTimer : IPvpPlaybackTimer, IPvpTimer
  {
    private readonly IFramePulse _framePulse;
    private readonly ITimeProvider _timeProvider;
    private readonly List<PvpTimerCallback> _conditionalCallbacks = new List<PvpTimerCallback>();

    private DateTime _lastTickTime;
    private int _timeFromStartMs;
    private bool _isPaused;
    /// <summary>
    /// Number of Pause calls not yet matched by Resume; the clock runs again only when it returns
    /// to zero.
    /// </summary>
    private int _pausesCount;

    public PvpPlaybackTimer(IFramePulse framePulse, ITimeProvider timeProvider)
    {
      _framePulse = framePulse;
      _timeProvider = timeProvider;
    }

    /// <summary>
    /// Disposing the returned handle removes the callback. Removing it while the callbacks are
    /// being invoked takes effect from the next tick.
    /// </summary>
    public IDisposable AddCallback(PvpTimerFunc callbackFunc, int intervalMs = 0)
    {
      var callback = new PvpTimerCallback(callbackFunc, intervalMs);
      _conditionalCallbacks.Add(callback);
      return new global::Core.Utils.Disposable(() => _conditionalCallbacks.Remove(callback));
    }

    public void Start(DateTime zeroTime)
    {
      _framePulse.FramePulsate += OnTick;
      _timeFromStartMs = _timeProvider.GetDifferenceWithNowMs(zeroTime);
      _lastTickTime = _timeProvider.Now;
    }

    public void Stop()
    {
      _framePulse.FramePulsate -= OnTick;
    }

    public void Pause()
    {
      _pausesCount++;
      _isPaused = true;
    }

    public void Resume()
    {
      if (--_pausesCount == 0)
      {
        _isPaused = false;
        // Moving the last tick time to now keeps the paused interval out of the next tick's
        // increment.
        _lastTickTime = _timeProvider.Now;
      }
    }

    public IDisposable PauseModal()
    {
      Pause();
      return new DisposableSource(Resume);
    }

    private void OnTick(float deltaTime)
    {
      if (_isPaused)
        return;

      var now = _timeProvider.Now;
      _timeFromStartMs += _timeProvider.GetDifferenceWithNowMs(_lastTickTime);

      // Iterating a copy lets a callback dispose its own handle, or add another one, during the
      // loop without breaking enumeration.
      foreach (var conditionalCallback in _conditionalCallbacks.ToArray())
        conditionalCallback.Invoke(_timeFromStartMs);

      // Uses the time read before the callbacks ran, so time they take is counted on the next
      // tick.
      _lastTickTime = now;
    }
  }
}
