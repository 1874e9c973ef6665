using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Events
{
  /// <summary>
  /// An event that remembers how often it was raised, so a late subscriber can catch up with
  /// SubscribeWithReplay. Clear forgets the history.
  /// </summary>
  public class HistoricalEventSource : EventSource
  {
    private readonly object _historySync = new object();
    private int _raisedCount;

    public override void Raise()
    {
      lock (_historySync)
        _raisedCount++;
      base.Raise();
    }

    /// <summary>
    /// Calls the handler once per past Raise, then subscribes it.
    /// </summary>
    public void SubscribeWithReplay(Action handler)
    {
      int count;
      lock (_historySync)
        count = _raisedCount;
      for (var i = 0; i < count; i++)
        handler();
      Subscribe(handler);
    }

    /// <summary>
    /// Completes at once when raised since the last Clear, else with the next Raise, or as
    /// cancelled when the token is cancelled first.
    /// </summary>
    public Task<IOperationResult> WaitFirst(CancellationToken token)
    {
      lock (_historySync)
        if (_raisedCount > 0)
          return Task.FromResult<IOperationResult>(OperationResult.Completed);
      return WaitSafeAsync(token);
    }

    public void Clear()
    {
      lock (_historySync)
        _raisedCount = 0;
    }

    public override void Dispose()
    {
      Clear();
      base.Dispose();
    }
  }

  /// <summary>
  /// An event that keeps every raised value, so a late subscriber can catch up with
  /// SubscribeWithReplay. Clear forgets the history.
  /// </summary>
  public class HistoricalEventSource<T> : EventSource<T>
  {
    private readonly List<T> _history = new List<T>();

    public override void Raise(T value)
    {
      lock (_history)
        _history.Add(value);
      base.Raise(value);
    }

    /// <summary>
    /// Calls the handler with each past value in the order raised, then subscribes it.
    /// </summary>
    public void SubscribeWithReplay(Action<T> handler)
    {
      T[] history;
      lock (_history)
        history = _history.ToArray();
      foreach (var value in history)
        handler(value);
      Subscribe(handler);
    }

    /// <summary>
    /// Completes with the first value, raised before or after the call, that the predicate
    /// accepts, or as cancelled when the token is cancelled first.
    /// </summary>
    public async Task<OperationResult<T>> WaitFirst(Func<T, bool> predicate, CancellationToken token)
    {
      while (true)
      {
        lock (_history)
          foreach (var value in _history)
            if (predicate(value))
              return new OperationResult<T>(value);
        // A value raised while this waits is checked here, as it may be cleared from the history
        // before the loop looks again.
        var next = await WaitSafeAsync(token);
        if (!next.IsCompleted || predicate(next.Result))
          return next;
      }
    }

    public void Clear()
    {
      lock (_history)
        _history.Clear();
    }

    public override void Dispose()
    {
      Clear();
      base.Dispose();
    }
  }
}
