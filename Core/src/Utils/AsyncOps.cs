/*
 * Wraps delegates so that cancellation becomes a result value instead of an exception. The
 * background overloads start the work with Task.Run, and all of them end in Try, where the
 * parameterless OperationResult stands for cancellation. The non-generic forms map the outcome
 * onto OperationResult.Completed or OperationResult.Cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
  /// <summary>
  /// Runs work with a cancellation check: a token cancelled before the start, or an
  /// OperationCanceledException from the work, gives a cancelled result; other exceptions reach
  /// the caller.
  /// </summary>
  public static class AsyncOps
  {
    public static Task<OperationResult<T>> TryOnBackgroundThread<T>(Func<T> func, CancellationToken token)
    {
      // If the token is already cancelled when Task.Run schedules the work, Task.Run gives a
      // cancelled task, and Try turns its exception into a cancelled result.
      return Try(() => Task.Run(func, token), token);
    }

    public static Task<OperationResult<T>> TryOnBackgroundThread<T>(Func<Task<T>> func, CancellationToken token)
    {
      return Try(() => Task.Run(func, token), token);
    }

    public static Task<IOperationResult> TryOnBackgroundThread(Action action, CancellationToken token)
    {
      return TryOnBackgroundThread(() =>
      {
        action();
        return Task.CompletedTask;
      }, token);
    }

    public static async Task<IOperationResult> TryOnBackgroundThread(Func<Task> func, CancellationToken token)
    {
      var result = await Try(async () =>
      {
        await Task.Run(func, token);
        // The bool only gives Try a value to carry.
        return true;
      }, token);
      return result.IsCompleted ? OperationResult.Completed : OperationResult.Cancelled;
    }

    public static async Task<OperationResult<T>> Try<T>(Func<Task<T>> func, CancellationToken token)
    {
      if (token.IsCancellationRequested)
        return new OperationResult<T>();
      try
      {
        return new OperationResult<T>(await func());
      }
      catch (OperationCanceledException)
      {
        return new OperationResult<T>();
      }
    }
  }
}
