using System;
using System.Diagnostics;
using XLog;

namespace Core.Utils
{
  /// <summary>
  /// Measures the time until the returned object is disposed and reports it, by default to the
  /// log.
  /// </summary>
  public static class StopwatchHelper
  {
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StopwatchHelper));

    public static IDisposable Profile(string name, Action<string> report = null)
    {
      var stopwatch = Stopwatch.StartNew();
      return new Disposable(() =>
      {
        var message = $"'{name}' took {stopwatch.ElapsedMilliseconds}ms";
        if (report != null)
          report(message);
        else
          Log.Info(message);
      });
    }
  }
}
