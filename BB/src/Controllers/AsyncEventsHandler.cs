/*
 * Runs async event handlers one at a time per event type. Each type argument T gets its own
 * single-slot semaphore, created lazily under a lock, so handlers for the same type queue up while
 * different types may overlap. The event is completed in the finally block whatever happens, so
 * anything awaiting it is released on cancellation too. Dispose releases the semaphores, and
 * handlers that reach the disposed check afterwards are not run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using XLog;

namespace BB.Controllers
{
    public class AsyncEventsHandler : IAsyncEventsHandler, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AsyncEventsHandler));

        private readonly object _lock = new object();
        private readonly Dictionary<Type, SemaphoreSlim> _semaphores = new Dictionary<Type, SemaphoreSlim>();

        private bool _isDisposed;

        /// <summary>
        /// Fire-and-forget form: as an async void method it returns nothing to await, and an
        /// exception other than cancellation is not passed back to the caller.
        /// </summary>
        public async void HandleEvent<T>(T e, Func<T, Task> funcOfTask, CancellationToken token) where T : IAsyncEvent
        {
            await HandleEventAsync(e, funcOfTask, token);
        }

        public async Task HandleEventAsync<T>(T e, Func<T, Task> funcOfTask, CancellationToken token) where T : IAsyncEvent
        {
            // Keyed by the static type argument, not e.GetType(), so events passed in as a common
            // base type share one semaphore.
            var type = typeof(T);
            SemaphoreSlim semaphore;
            lock (_lock)
            {
                if (!_semaphores.ContainsKey(type))
                {
                    semaphore = new SemaphoreSlim(1);
                    _semaphores[type] = semaphore;
                }
                else
                {
                    semaphore = _semaphores[type];
                }
            }

            var acquired = false;
            try
            {
                await semaphore.WaitAsync(token);
                // Recorded so that the finally block releases only a slot it actually took; a wait
                // ended by the token must not release.
                acquired = true;

                // Handle stop request
                token.ThrowIfCancellationRequested();

                if (!_isDisposed)
                {
                    await funcOfTask(e);
                }
            }
            catch (OperationCanceledException)
            {
                Log.Info("Operation was canceled");
            }
            finally
            {
                // Completes the event even when the handler threw or was canceled, so awaiters of
                // WaitForResultAsync are not left waiting.
                e.Complete();

                if (acquired && !_isDisposed)
                {
                    semaphore.Release();
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                foreach (var pair in _semaphores)
                {
                    pair.Value.Dispose();
                }
                _semaphores.Clear();
            }

            _isDisposed = true;
        }
    }
}
