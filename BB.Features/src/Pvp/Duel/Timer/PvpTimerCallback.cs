/*
 * Wraps a timer callback so it fires only after more than intervalMs has elapsed since its last
 * accepted invocation.
 */
namespace BB.Features.Pvp.Duel.Timer
{
  public class PvpTimerCallback
  {
    private readonly PvpTimerFunc _callback;
    
    private readonly int _intervalMs;
    private int _lastInvokeTimeMs;

    public PvpTimerCallback(PvpTimerFunc callback, int intervalMs = 0)
    {
      _intervalMs = intervalMs;
      _callback = callback;
    }

    public void Invoke(int timeFromStartMs)
    {
      var dt = timeFromStartMs - _lastInvokeTimeMs;

      if (dt > _intervalMs)
      {
        // The last invoke time moves only when the callback returns true, so a false result
        // retries next tick.
        if (_callback.Invoke(timeFromStartMs, dt))
          _lastInvokeTimeMs = timeFromStartMs;
      }
    }
  }
}
