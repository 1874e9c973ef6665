using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Events
{
  /// <summary>
  /// An event with one argument. Raise calls the handlers subscribed at that moment, in
  /// subscription order; handlers may subscribe or unsubscribe while it runs.
  /// </summary>
  public class EventSource<T> : IDisposable
  {
    private readonly object _sync = new object();
    private List<Action<T>> _handlers = new List<Action<T>>();

    public void Subscribe(Action<T> handler)
    {
      lock (_sync)
        _handlers = new List<Action<T>>(_handlers) { handler };
    }

    /// <summary>
    /// Removes the last subscription of the same delegate; an unknown delegate is ignored.
    /// </summary>
    public void Unsubscribe(Action<T> handler)
    {
      lock (_sync)
      {
        var index = _handlers.LastIndexOf(handler);
        if (index < 0)
          return;
        var handlers = new List<Action<T>>(_handlers);
        handlers.RemoveAt(index);
        _handlers = handlers;
      }
    }

    /// <summary>
    /// The handler stays subscribed until the token is cancelled.
    /// </summary>
    public void SubscribeWithCancellation(Action<T> handler, CancellationToken token)
    {
      if (token.IsCancellationRequested)
        return;
      Subscribe(handler);
      token.Register(() => Unsubscribe(handler));
    }

    public virtual void Raise(T value)
    {
      List<Action<T>> handlers;
      lock (_sync)
        handlers = _handlers;
      foreach (var handler in handlers)
        handler(value);
    }

    /// <summary>
    /// Completes with the value of the next Raise, or as cancelled when the token is cancelled
    /// first.
    /// </summary>
    public Task<OperationResult<T>> WaitSafeAsync(CancellationToken token)
    {
      if (token.IsCancellationRequested)
        return Task.FromResult(new OperationResult<T>());

      var completion = new TaskCompletionSource<OperationResult<T>>(TaskCreationOptions.RunContinuationsAsynchronously);
      Action<T> handler = null;
      var registration = token.Register(() =>
      {
        Unsubscribe(handler);
        completion.TrySetResult(new OperationResult<T>());
      });
      handler = value =>
      {
        Unsubscribe(handler);
        registration.Dispose();
        completion.TrySetResult(new OperationResult<T>(value));
      };
      Subscribe(handler);
      return completion.Task;
    }

    /// <summary>
    /// Drops every subscription.
    /// </summary>
    public virtual void Dispose()
    {
      lock (_sync)
        _handlers = new List<Action<T>>();
    }
  }
}
