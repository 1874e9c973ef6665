/*
 * Wraps System.Threading.Timer as a restartable periodic timer that raises Elapsed on each tick.
 */
using System;
using System.Threading;

namespace BB.Features.ThreadingTimer
{
  public class ClockThreadingTimer : IThreadingTimer
  {
    private readonly System.Threading.Timer _timer;
    private bool _isDisposed;

    public event Action Elapsed = () => { };

    public ClockThreadingTimer()
    {
      // Starts disabled: -1 for both the due time and the period means it never fires until
      // Restart is called.
      _timer = new Timer(OnTimer, null, -1, -1);
    }

    private void OnTimer(object? state)
    {
      Elapsed();
    }

    public void Restart(TimeSpan interval)
    {
      if (_isDisposed) return;
      // For example, Restart with 5 s fires first after 5 s and then every 5 s.
      _timer.Change(interval, interval);
    }

    public void Stop()
    {
      if (_isDisposed) return;
      _timer.Change(-1, -1);
    }

    public void Dispose()
    {
      _isDisposed = true;
      _timer.Dispose();
    }
  }
}
