/*
 * Runs actions on the thread an IThreadEnvironment describes. Marshal blocks until the action is
 * done by using Send, while MarshalAsync always queues it with Post and returns at once.
 */
using System;
using System.Threading;

namespace Core.Threading
{
  public static class ThreadEnvironmentExtensions
  {
    public static void Marshal(this IThreadEnvironment environment, Action action)
    {
      // When the caller is already on the target thread, the action runs inline instead of going
      // through Send.
      if (environment.ManagedThreadId == Environment.CurrentManagedThreadId)
        action.Invoke();
      else
        environment.SynchronizationContext.Marshal(action);
    }
    
    public static void MarshalAsync(this IThreadEnvironment environment, Action action)
    {
      environment.SynchronizationContext.MarshalAsync(action);
    }
    
    public static void Marshal(this SynchronizationContext context, Action action)
    {
      context.Send(_ => action.Invoke(), null);
    }
    
    public static void MarshalAsync(this SynchronizationContext context, Action action)
    {
      context.Post(o => action.Invoke(), null);
    }
  }
}
