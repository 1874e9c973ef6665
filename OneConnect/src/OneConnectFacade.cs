/*
 * Serializes IOneConnect calls: a one-slot semaphore makes each call wait until the previous
 * call's task has finished before starting the wrapped call, so two logins never overlap.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace OneConnect
{
    public class OneConnectFacade : IOneConnect
    {
        private readonly IOneConnect _oneConnect;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public OneConnectFacade(IOneConnect oneConnect)
        {
            _oneConnect = oneConnect;
        }

        public Task<OneConnectId> Authenticate()
        {
            return Execute(_oneConnect.Authenticate);
        }

        public Task<OneConnectId> OpenCustomPage(string pageId, string payload)
        {
            return Execute(() => _oneConnect.OpenCustomPage(pageId, payload));
        }

        public Task Logout()
        {
            return Execute(() => _oneConnect.Logout());
        }

        private async Task Execute(Func<Task> func)
        {
            // Waiting is asynchronous, so queued callers hold no thread; with
            // CancellationToken.None a queued call waits indefinitely.
            await _semaphore.WaitAsync(CancellationToken.None);
            try
            {
                await func();
            }
            finally
            {
                // Released in finally, so a failed or canceled call still lets the next one start.
                _semaphore.Release();
            }
        }

        private async Task<T> Execute<T>(Func<Task<T>> func)
        {
            await _semaphore.WaitAsync(CancellationToken.None);
            try
            {
                return await func();
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
