/*
 * Turns callback-style events and cancellation tokens into tasks, and starts work on a replaceable
 * scheduler. Each event adapter subscribes a one-shot handler and then registers on the token.
 * Whichever of event or cancellation completes the task first wins through the TrySet calls, and
 * only the winner removes the handler. The adapters differ in how cancellation ends the task: as
 * cancelled, as completed normally, or with a cancelled operation result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
  public static class TaskUtils
  {
    private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(TaskUtils));
    /// <summary>
    /// A shared, already-completed task with a null result, reused by the Func&lt;Task&gt; adapter
    /// as both its handler's return value and its own result.
    /// </summary>
    public static readonly Task<object> CompletedTask = Task.FromResult<object>(null);
    /// <summary>
    /// Because this is a settable static field read on each call, replacing it redirects every
    /// later Run call to the new scheduler.
    /// </summary>
    public static TaskScheduler DefaultScheduler = TaskScheduler.Default;
    
    /// <summary>
    /// With the default token, Register never fires, so the task ends only when the event is
    /// raised.
    /// </summary>
    public static Task FromEvent(Action<Action> subscribe, Action<Action> unSubscribe, CancellationToken cancellationToken = default)
    {
      var taskSource = new TaskCompletionSource<object>();
      var registration = new CancellationTokenRegistration();
      // Declared as null first so the lambda can refer to itself, which means the same delegate
      // instance is both added and removed.
      Action action = null;
      action = () =>
      {
        // The handler releases the token callback first, then unsubscribes so it runs only once,
        // and only then completes the task.
        registration.Dispose();
        unSubscribe(action);
        taskSource.TrySetResult(null);
      };
      
      subscribe(action);
      registration = cancellationToken.Register(()=> 
      {
        // TrySetCanceled returns false if the event already completed the task, so the handler is
        // removed here only when cancellation won.
        if (taskSource.TrySetCanceled())
        {
          unSubscribe(action);
        }
      });
      return taskSource.Task;
    }
    
    /// <summary>
    /// Same flow as the untyped overload, with the event's argument becoming the task's result.
    /// </summary>
    public static Task<T> FromEvent<T>(Action<Action<T>> subscribe, Action<Action<T>> unSubscribe, CancellationToken cancellationToken = default)
    {
      var taskSource = new TaskCompletionSource<T>();
      var registration = new CancellationTokenRegistration();
      Action<T> action = null;
      action = (T result) =>
      {
        registration.Dispose();
        unSubscribe(action);
        taskSource.TrySetResult(result);
      };
      
      subscribe(action);
      registration = cancellationToken.Register(()=>
      {
        if (taskSource.TrySetCanceled())
        {
          unSubscribe(action);
        }
      });
      
      return taskSource.Task;
    }
    
    /// <summary>
    /// Same flow for events whose argument is already an OperationResult&lt;T&gt;, which is passed
    /// through unchanged.
    /// </summary>
    public static Task<OperationResult<T>> FromEvent<T>(Action<Action<OperationResult<T>>> subscribe, Action<Action<OperationResult<T>>> unSubscribe, CancellationToken cancellationToken =  default)
    {
      var taskSource = new TaskCompletionSource<OperationResult<T>>();
      var registration = new CancellationTokenRegistration();
      Action<OperationResult<T>> action = null;
      
      action = (OperationResult<T> result) =>
      {
        registration.Dispose();
        unSubscribe(action);
        taskSource.TrySetResult(result);
      };
      
      subscribe(action);
      registration = cancellationToken.Register(()=> 
      {
        if (taskSource.TrySetCanceled())
        {
          unSubscribe(action);
        }
      });
      
      return taskSource.Task;
    }
    
    /// <summary>
    /// Unlike FromEvent, cancellation completes this task successfully instead of cancelling it, so
    /// awaiting it does not throw OperationCanceledException.
    /// </summary>
    public static Task FromEventSafe(Action<Action> subscribe, Action<Action> unSubscribe, CancellationToken cancellationToken)
    {
      var taskSource = new TaskCompletionSource<object>();
      var registration = new CancellationTokenRegistration();

      void Action()
      {
        registration.Dispose();
        // Each use of the local function creates a new delegate, but delegates compare equal by
        // target and method, so this removal matches the earlier add.
        unSubscribe(Action);
        taskSource.TrySetResult(null);
      }

      subscribe(Action);
      registration = cancellationToken.Register(() =>
      {
        if (taskSource.TrySetResult(null))
        {
          unSubscribe(Action);
        }
      });
      return taskSource.Task;
    }
    
    /// <summary>
    /// The form the room features call with the handler type named (FromEventSafe&lt;System.Action&gt;);
    /// the handler is a plain Action, as in the overload above.
    /// </summary>
    public static Task FromEventSafe<TDelegate>(Action<TDelegate> subscribe, Action<TDelegate> unSubscribe, CancellationToken cancellationToken)
      where TDelegate : Delegate
    {
      // The double cast succeeds only when TDelegate is Action or one of its base delegate types;
      // for any other type, the wrapper throws InvalidCastException once subscribe calls it.
      return FromEventSafe((Action a) => subscribe((TDelegate)(Delegate)a), (Action a) => unSubscribe((TDelegate)(Delegate)a), cancellationToken);
    }

    /// <summary>
    /// For events whose handlers return a Task: the handler hands back CompletedTask so the raiser
    /// can await it, and the outer task's result is that same task, whether the event fired or the
    /// token was cancelled.
    /// </summary>
    public static Task<Task> FromEventSafe(Action<Func<Task>> subscribe, Action<Func<Task>> unSubscribe, CancellationToken cancellationToken)
    {
      var taskSource = new TaskCompletionSource<Task>();
      var registration = new CancellationTokenRegistration();

      Task Action()
      {
        registration.Dispose();
        unSubscribe(Action);
        taskSource.TrySetResult(CompletedTask);
        return CompletedTask;
      }

      subscribe(Action);
      registration = cancellationToken.Register(() =>
      {
        if (taskSource.TrySetResult(CompletedTask))
        {
          unSubscribe(Action);
        }
      });
      return taskSource.Task;
    }
    
    /// <summary>
    /// The token never cancels or faults this task: the event gives OperationResult.Completed and
    /// cancellation gives OperationResult.Cancelled.
    /// </summary>
    public static Task<IOperationResult> OperationResultFromEvent(Action<Action> subscribe, Action<Action> unSubscribe, CancellationToken cancellationToken = default)
    {
      var taskSource = new TaskCompletionSource<IOperationResult>();
      var registration = new CancellationTokenRegistration();
      Action action = null;
      action = () =>
      {
        registration.Dispose();
        unSubscribe(action);
        taskSource.TrySetResult(OperationResult.Completed);
      };
      
      subscribe(action);
      registration = cancellationToken.Register(()=> 
      {
        if (taskSource.TrySetResult(OperationResult.Cancelled))
        {
          unSubscribe(action);
        }
      });
      return taskSource.Task;
    }

    public static Task<OperationResult<T>> OperationResultFromEvent<T>(Action<Action<T>> subscribe, Action<Action<T>> unSubscribe, CancellationToken cancellationToken = default)
    {
      var taskSource = new TaskCompletionSource<OperationResult<T>>();
      var registration = new CancellationTokenRegistration();
      Action<T> action = default;
      action = (result) =>
      {
        registration.Dispose();
        unSubscribe(action);
        taskSource.TrySetResult(new OperationResult<T>(result));
      };
      
      subscribe(action);
      registration = cancellationToken.Register(()=>
      {
        // On cancellation, the result is built with the parameterless constructor, while the event
        // path wraps the argument it received.
        if (taskSource.TrySetResult(new OperationResult<T>()))
        {
          unSubscribe(action);
        }
      });
      return taskSource.Task;
    }
    
    /// <summary>
    /// Unwrap gives a task that ends when the task returned by func ends, not merely when func
    /// returns it. If closeToken is already cancelled at start, func never runs and the task is
    /// cancelled.
    /// </summary>
    public static Task<T> Run<T>(Func<Task<T>> func, CancellationToken closeToken = default)
    {
      return Task.Factory.StartNew(func, 
        closeToken, 
        TaskCreationOptions.None,
        DefaultScheduler).Unwrap();
    }
    
    public static Task Run(Func<Task> func, 
      CancellationToken closeToken = default)
    {
      return Task.Factory.StartNew(func, 
        closeToken, 
        TaskCreationOptions.None,
        DefaultScheduler).Unwrap();
    }
    
    public static Task Run(Action action, 
      CancellationToken closeToken = default)
    {
      // There is no Unwrap here, because the action's own completion ends the task.
      return Task.Factory.StartNew(action, 
        closeToken, 
        TaskCreationOptions.None,
        DefaultScheduler);
    }
    
    public static Task<T> Run<T>(Func<T> action, 
      CancellationToken closeToken = default)
    {
      return Task.Factory.StartNew(action, 
        closeToken, 
        TaskCreationOptions.None,
        DefaultScheduler);
    }

    /// <summary>
    /// The returned task can only end as cancelled; without cancellation it never completes. If the
    /// token is already cancelled, Register runs the callback at once.
    /// </summary>
    public static Task FromCancellationToken(CancellationToken cancellationToken, Task taskToDiscard = null)
    {
      var taskCompletionSource = new TaskCompletionSource<object>();
      var registration = cancellationToken.Register(() => { taskCompletionSource.SetCanceled(); });
      // Once cancelled, the registration is released and a fault-only continuation reads
      // taskToDiscard's Exception, so a later failure of that abandoned task counts as observed.
      taskCompletionSource.Task.ContinueWith(task =>
      {
        registration.Dispose();
        taskToDiscard?.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
      });
      return taskCompletionSource.Task;
    }
  }
}
