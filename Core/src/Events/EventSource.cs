using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Events
{
  /// <summary>
  /// An event without arguments. Raise calls the handlers subscribed at that moment, in
  /// subscription order; handlers may subscribe or unsubscribe while it runs.
  /// </summary>
  public class EventSource : IDisposable
  {
    private readonly object _sync = new object();
    private List<Action> _handlers = new List<Action>();

    public void Subscribe(Action handler)
    {
      lock (_sync)
        _handlers = new List<Action>(_handlers) { handler };
    }

    /// <summary>
    /// Removes the last subscription of the same delegate; an unknown delegate is ignored.
    /// </summary>
    public void Unsubscribe(Action handler)
    {
      lock (_sync)
      {
        var index = _handlers.LastIndexOf(handler);
        if (index < 0)
          return;
        var handlers = new List<Action>(_handlers);
        handlers.RemoveAt(index);
        _handlers = handlers;
      }
    }

    /// <summary>
    /// The handler stays subscribed until the token is cancelled.
    /// </summary>
    public void SubscribeWithCancellation(Action handler, CancellationToken token)
    {
      if (token.IsCancellationRequested)
        return;
      Subscribe(handler);
      token.Register(() => Unsubscribe(handler));
    }

    public virtual void Raise()
    {
      List<Action> handlers;
      lock (_sync)
        handlers = _handlers;
      foreach (var handler in handlers)
        handler();
    }

    /// <summary>
    /// Completes with the next Raise, or as cancelled when the token is cancelled first.
    /// </summary>
    public Task<IOperationResult> WaitSafeAsync(CancellationToken token)
    {
      if (token.IsCancellationRequested)
        return Task.FromResult<IOperationResult>(OperationResult.Cancelled);

      var completion = new TaskCompletionSource<IOperationResult>(TaskCreationOptions.RunContinuationsAsynchronously);
      Action handler = null;
      var registration = token.Register(() =>
      {
        Unsubscribe(handler);
        completion.TrySetResult(OperationResult.Cancelled);
      });
      handler = () =>
      {
        Unsubscribe(handler);
        registration.Dispose();
        completion.TrySetResult(OperationResult.Completed);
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
        _handlers = new List<Action>();
    }
  }
}
