/*
 * Serializes cooking flows with a one-slot semaphore. LockAsync waits for the slot, marks a flow
 * as in progress and returns a handle whose disposal ends it. WaitAsync lets other code await the
 * end of the running flow without taking the lock.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure {
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Core.Utils;

    internal class ChefCookingFlowManager : IChefCookingFlowManager
    {
        private readonly SemaphoreSlim _progressSemaphore = new SemaphoreSlim(1);

        private TaskCompletionSource<Monosyne.Unit> _progressCompletionSource;

        public bool FlowInProgress { get; private set; }

        public async Task<IDisposable> LockAsync()
        {
            await _progressSemaphore.WaitAsync();
            _progressCompletionSource = new TaskCompletionSource<Monosyne.Unit>();
            FlowInProgress = true;

            return new Disposable(() =>
            {
                // The flag is cleared and waiters are released before the slot is freed, so the
                // next LockAsync replaces the completion source only after the old waiters have
                // completed.
                FlowInProgress = false;
                _progressCompletionSource.TrySetResult(Monosyne.Unit.Nothing);
                _progressSemaphore.Release();
            });
        }

        public Task WaitAsync()
        {
            // Returns an already completed task when no flow is running.
            return FlowInProgress ? _progressCompletionSource.Task : Task.CompletedTask;
        }
    }
}
