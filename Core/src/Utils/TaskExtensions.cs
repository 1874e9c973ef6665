using System;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace Core.Utils
{
  /// <summary>
  /// Waiting for tasks with a token: the "fast" forms stop waiting as soon as the token is
  /// cancelled (the task itself keeps running). WithFastCancellation then throws
  /// OperationCanceledException; the Safe form and WithCancellation end quietly, with the default
  /// value for a task with a result.
  /// </summary>
  public static class TaskExtensions
  {
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(TaskExtensions));

    public static async Task WithFastCancellation(this Task task, CancellationToken token)
    {
      if (await WaitAsync(task, Timeout.InfiniteTimeSpan, token))
        await task;
      else
        throw new OperationCanceledException(token);
    }

    public static async Task<T> WithFastCancellation<T>(this Task<T> task, CancellationToken token)
    {
      if (await WaitAsync(task, Timeout.InfiniteTimeSpan, token))
        return await task;
      throw new OperationCanceledException(token);
    }

    /// <summary>
    /// A cancellation of the task itself also ends quietly; other failures are thrown.
    /// </summary>
    public static async Task WithFastCancellationSafe(this Task task, CancellationToken token)
    {
      if (!await WaitAsync(task, Timeout.InfiniteTimeSpan, token))
      {
        task.AvoidUnobserved();
        return;
      }
      try
      {
        await task;
      }
      catch (OperationCanceledException)
      {
      }
    }

    public static Task<T> WithFastCancellationSafe<T>(this Task<T> task, CancellationToken token)
    {
      return task.WithFastCancellationSafe(token, default(T));
    }

    /// <summary>
    /// A cancellation, of the token or of the task, gives cancelledValue.
    /// </summary>
    public static async Task<T> WithFastCancellationSafe<T>(this Task<T> task, CancellationToken token, T cancelledValue)
    {
      if (!await WaitAsync(task, Timeout.InfiniteTimeSpan, token))
      {
        task.AvoidUnobserved();
        return cancelledValue;
      }
      try
      {
        return await task;
      }
      catch (OperationCanceledException)
      {
        return cancelledValue;
      }
    }

    public static Task<T> WithCancellation<T>(this Task<T> task, CancellationToken token)
    {
      return task.WithFastCancellationSafe(token);
    }

    /// <summary>
    /// Throws TimeoutException when the task is not done in time; a cancelled token gives the
    /// default value.
    /// </summary>
    public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout, CancellationToken token = default)
    {
      if (await WaitAsync(task, timeout, token))
        return await task;
      task.AvoidUnobserved();
      if (token.IsCancellationRequested)
        return default(T);
      throw new TimeoutException($"The task did not complete in {timeout}.");
    }

    /// <summary>
    /// Logs a failure of a task nobody awaits, so it is not lost.
    /// </summary>
    public static void AvoidUnobserved(this Task task)
    {
      task.ContinueWith(t => Log.Warn("Task is faulted", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// True when the task finished first; false on timeout or cancellation.
    /// </summary>
    private static async Task<bool> WaitAsync(Task task, TimeSpan timeout, CancellationToken token)
    {
      if (task.IsCompleted)
        return true;
      if (token.IsCancellationRequested)
        return false;
      using (var cts = CancellationTokenSource.CreateLinkedTokenSource(token))
      {
        var delay = Task.Delay(timeout, cts.Token);
        var first = await Task.WhenAny(task, delay).ConfigureAwait(false);
        cts.Cancel();
        return first == task;
      }
    }
  }
}
