using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Utils
{
    public static class SemaphoreUtils
    {
        /// <summary>
        /// Waits for the semaphore; the returned handle releases it on its first Dispose. A
        /// cancelled wait throws OperationCanceledException and takes nothing.
        /// </summary>
        public static async Task<IDisposable> LockAsync(this SemaphoreSlim semaphore, CancellationToken cancellationToken)
        {
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            return new Disposable(() => semaphore.Release());
        }

        /// <summary>
        /// Waits for the semaphore without a token.
        /// </summary>
        public static Task<IDisposable> LockAsync(this SemaphoreSlim semaphore)
        {
            return LockAsync(semaphore, CancellationToken.None);
        }
    }
}
