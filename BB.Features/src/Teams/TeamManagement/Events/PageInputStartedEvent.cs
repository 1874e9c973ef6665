/*
 * Wraps a TaskCompletionSource so that a handler can wait for the page input step to finish.
 * ValidationTask and WaitForResultAsync expose the same task, and Complete finishes it with false.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.TeamManagement.Models;

namespace BB.Features.Teams.TeamManagement.Events
{
    internal class PageInputStartedEvent : IAsyncEvent
    {
        private readonly TaskCompletionSource<bool> _taskCompletionSource;

        public PageInputStartedEvent(TaskCompletionSource<bool> taskCompletionSource, InputType inputType)
        {
            _taskCompletionSource = taskCompletionSource;
            InputType = inputType;
            ValidationTask = _taskCompletionSource.Task;
        }

        public Task<bool> ValidationTask { get; }

        public readonly InputType InputType;

        public Task WaitForResultAsync()
        {
            return _taskCompletionSource.Task;
        }

        public void Complete()
        {
            // TaskCompletionSource.SetResult throws if the task is already completed, so Complete
            // must run at most once and must not run after any other code sets the result.
            _taskCompletionSource.SetResult(false);
        }
    }
}
