/*
 * Limits how many async operations run at once with a semaphore whose initial count is
 * maxConcurrency; the default of one serializes callers. Callers either take a slot through
 * LockAsync and dispose the returned handle to free it, or pass a delegate to ExecuteAsync, which
 * holds the slot while the delegate runs. AwaitExecutionAsync waits for a slot and wraps its
 * release in a disposable; a cancelled wait yields a result with no handle.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;

namespace BB.Utils
{
    public sealed class ExecutionQueue : IDisposable
    {
        private readonly SemaphoreSlim _semaphore;

        public ExecutionQueue(int maxConcurrency = 1)
        {
            _semaphore = new SemaphoreSlim(maxConcurrency);
        }

        /// <summary>
        /// True when every slot is taken, e.g. with maxConcurrency 1 while one caller holds the
        /// lock.
        /// </summary>
        public bool IsBusy => _semaphore.CurrentCount == 0;

        public void Dispose()
        {
            _semaphore.Dispose();
        }

        public async Task<IDisposable> LockAsync(CancellationToken token)
        {
            var result = await AwaitExecutionAsync(token);

            // The token may be cancelled just after the slot was granted. In that case the result
            // goes to DisposeIfCompleted and the caller gets Disposable.NullDisposable instead of
            // the slot handle.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return Disposable.NullDisposable;
            }

            return result.Result;
        }

        public async Task<IOperationResult> ExecuteAsync(Func<Task> executionTask, CancellationToken token)
        {
            var result = await AwaitExecutionAsync(token);

            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return OperationResult.Cancelled;
            }

            // Disposing through using frees the slot whether executionTask finishes or throws.
            using (result.Result)
            {
                await executionTask();
                return OperationResult.Completed;
            }
        }

        public async Task<IOperationResult<T>> ExecuteAsync<T>(Func<Task<T>> executionTask, CancellationToken token)
        {
            var result = await AwaitExecutionAsync(token);

            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<T>();
            }

            using (result.Result)
                return new OperationResult<T>(await executionTask());
        }

        private async Task<IOperationResult<IDisposable>> AwaitExecutionAsync(CancellationToken token)
        {
            try
            {
                await _semaphore.WaitAsync(token);
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<IDisposable>();
            }

            return new OperationResult<IDisposable>(new Disposable(() =>
            {
                try
                {
                    // Releasing after the queue was disposed throws ObjectDisposedException. That
                    // exception is swallowed so that disposing a late handle does not fail.
                    _semaphore.Release();
                }
                catch (ObjectDisposedException)
                {
                    // can be ignored
                }
            }));
        }
    }
}
