/*
 * Gives a controller a one-shot Task result backed by a TaskCompletionSource. The first of
 * Complete, Cancel or Fail settles Result, and because they use the Try* calls, any later call is
 * ignored instead of throwing. The non-generic form uses Unit, for controllers that only signal
 * completion.
 */
using System;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Controllers
{
    public abstract class ControllerWithResultBase<T> : ControllerBase
    {
        private readonly TaskCompletionSource<T> _resultSource = new TaskCompletionSource<T>();

        public Task<T> Result => _resultSource.Task;

        protected void Complete(T result)
        {
            _resultSource.TrySetResult(result);
        }

        protected void Cancel()
        {
            _resultSource.TrySetCanceled();
        }

        protected void Fail(Exception e)
        {
            _resultSource.TrySetException(e);
        }
    }

    public abstract class ControllerWithResultBase : ControllerWithResultBase<Unit>
    {
    }
}
