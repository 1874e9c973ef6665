/*
 * Awaits a SemaphoreSlim and returns an IDisposable that releases it, so the lock can be held in a
 * using block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;

namespace BB.Utils
{
    public static class SemaphoreExtensions
    {
        public static async Task<IDisposable> WaitAsyncExAsync(this SemaphoreSlim semaphore)
        {
            await semaphore.WaitAsync();
            return new Disposable(() => semaphore.Release());
        }
        
        /// <returns>Disposable releases lock if it isn't null, otherwise task is cancelled</returns>
        public static async Task<IDisposable> LockSafeAsync(this SemaphoreSlim semaphore, CancellationToken cancellationToken)
        {
            try
            {
                var unlockDisposable = await SemaphoreUtils.LockAsync(semaphore, cancellationToken);
                // Wrapped so that disposing the lock swallows an ObjectDisposedException from the
                // unlock.
                return new Disposable(() =>
                {
                    try
                    {
                        unlockDisposable.Dispose();
                    }
                    catch(ObjectDisposedException){}
                });
            }
            catch (OperationCanceledException)
            {
                // Cancellation returns Disposable.NullDisposable instead of throwing; callers
                // compare against it to learn whether they hold the lock.
                return Disposable.NullDisposable;
            }
        }
    }
}
