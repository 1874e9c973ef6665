using System;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Events
{
  /// <summary>
  /// An event with asynchronous handlers: Fire calls every handler subscribed at that moment and
  /// completes when all of their tasks have completed.
  /// </summary>
  public class AsyncEvent
  {
    public event Func<Task> Fired;

    public Task Fire()
    {
      var handlers = Fired;
      if (handlers == null)
        return Task.CompletedTask;
      return Task.WhenAll(handlers.GetInvocationList().Cast<Func<Task>>().Select(handler => handler()));
    }
  }

  /// <summary>
  /// The same with an argument handed to every handler.
  /// </summary>
  public class AsyncEvent<T>
  {
    public event Func<T, Task> Fired;

    public Task Fire(T arg)
    {
      var handlers = Fired;
      if (handlers == null)
        return Task.CompletedTask;
      return Task.WhenAll(handlers.GetInvocationList().Cast<Func<T, Task>>().Select(handler => handler(arg)));
    }
  }
}
