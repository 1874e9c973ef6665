using System;
using System.Diagnostics;
using System.Threading;
using Core.Events;
using XLog;

namespace BB
{
  /// <summary>
  ///   Aggregator for all game-global events.
  /// </summary>
  public class GameEventAggregator : IDisposable
  {
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(GameEventAggregator));
    /// <summary>
    ///   Triggered when the game just has been launched.
    /// </summary>
    public readonly HistoricalEventSource GameLaunched = new HistoricalEventSource();

    /// <summary>
    ///   Called when the application is being shutdown.
    /// </summary>
    public readonly EventSource GameClosed = new EventSource();

    /// <summary>
    ///   Triggered when the game either has been launched into the foreground from the background, or when the game has
    ///   regained focus after being interrupted.
    /// </summary>
    public readonly HistoricalEventSource GameResumed = new HistoricalEventSource();

    /// <summary>
    ///   Triggered when the game has lost to focus to the operating system or application.
    /// </summary>
    public readonly EventSource GamePaused = new EventSource();

    /// <summary>
    /// One source shared by every subscription made here, so a single Cancel ends them all
    /// together.
    /// </summary>
    private readonly CancellationTokenSource _token;

    public GameEventAggregator()
    {
      this._token = new CancellationTokenSource();
    }

    public void Dispose()
    {
      // Cancelling a source that is already cancelled does nothing, so repeated Dispose calls are
      // harmless.
      this._token.Cancel();
    }

    /// <summary>
    /// Calls are compiled away, arguments included, unless the caller is built with DEV_BUILD
    /// defined.
    /// </summary>
    [Conditional("DEV_BUILD")]
    protected static void LogEvent(string @event)
    {
      Log.Debug("Event '" + @event + "' fired");
    }

    /// <summary>
    /// Also compiled away without DEV_BUILD; each subscription is tied to _token, so Dispose ends
    /// it.
    /// </summary>
    [Conditional("DEV_BUILD")]
    private void SetupLogging()
    {
      this.GameLaunched.SubscribeWithCancellation(() => { }, this._token.Token);
      this.GameClosed.SubscribeWithCancellation(() => { }, this._token.Token);
      this.GameResumed.SubscribeWithCancellation(() => { }, this._token.Token);
      this.GamePaused.SubscribeWithCancellation(() => { }, this._token.Token);
    }
  }
}
