using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
  /// <summary>
  /// Runs at most concurrentCount queued tasks at a time, in the order they were queued. A task
  /// whose token is cancelled while it waits is not started.
  /// </summary>
  public class TaskQueuer
  {
    private readonly SemaphoreSlim _semaphore;

    public TaskQueuer(int concurrentCount)
    {
      _semaphore = new SemaphoreSlim(concurrentCount, concurrentCount);
    }

    /// <summary>
    /// Gives cancelledValue when the token is cancelled before the task could start.
    /// </summary>
    public async Task<T> PerformInQueue<T>(Func<Task<T>> task, CancellationToken token, T cancelledValue = default(T))
    {
      try
      {
        await _semaphore.WaitAsync(token).ConfigureAwait(false);
      }
      catch (OperationCanceledException)
      {
        return cancelledValue;
      }

      try
      {
        return await task().ConfigureAwait(false);
      }
      finally
      {
        _semaphore.Release();
      }
    }

    public Task PerformInQueue(Func<Task> task, CancellationToken token)
    {
      return PerformInQueue(async () =>
      {
        await task().ConfigureAwait(false);
        return true;
      }, token);
    }
  }
}
