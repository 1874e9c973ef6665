/*
 * Runs an async delegate and then disposes an async-disposable resource, even when the delegate
 * throws; WrapAsync first awaits a function that supplies the resource.
 */
using System;
using System.Threading.Tasks;

namespace BB.Utils
{
    public static class Using
    {
        public static async Task WrapAsync(Func<Task<IAsyncDisposable>> disposableResolver, Func<Task> task)
        {
            await Async(await disposableResolver(), task);
        }

        public static async Task Async(IAsyncDisposable disposable, Func<Task> task)
        {
            try
            {
                await task();
            }
            finally
            {
                // A null resource is accepted and simply left undisposed.
                if (disposable != null)
                {
                    await disposable.DisposeAsync();
                }
            }
        }
    }
}
