/*
 * Provides awaitable one-shot events: WaitForResultAsync returns a task that finishes when
 * Complete is called, and the generic subclass keeps a value that callers read once that task has
 * finished.
 */
using System.Threading.Tasks;
using Monosyne;

namespace BB.Controllers
{
    public class AsyncEvent : IAsyncEvent
    {
        private readonly TaskCompletionSource<Unit> _taskSource;

        public AsyncEvent()
        {
            _taskSource = new TaskCompletionSource<Unit>();
        }

        public Task WaitForResultAsync()
        {
            return _taskSource.Task;
        }

        public void Complete()
        {
            // The completion source throws if it is completed a second time, so Complete may be
            // called at most once per instance.
            _taskSource.SetResult(Unit.Nothing);
        }
    }

    public class AsyncEventWithResult<T> : AsyncEvent
    {
        public T Result { get; private set; }

        public void SetResult(T result)
        {
            // Only stores the value and does not complete the event, so SetResult must come before
            // Complete or waiters read the default of T.
            Result = result;
        }

        public async Task<T> WaitForResultAndReturnAsync()
        {
            await WaitForResultAsync();
            return Result;
        }
    }
}
