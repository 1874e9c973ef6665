/*
 * Carries which team input started and a task to await its outcome. ValidationTask and
 * WaitForResultAsync expose the same task of the passed-in source, which resolves when Complete or
 * another holder of that source sets its result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.TeamManagement.Models;

namespace BB.Features.Teams.TeamManagement.Events
{
    internal class TeamPageInputStartedEvent : IAsyncEvent
    {
        public readonly TeamInputType InputType;
        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        public Task<bool> ValidationTask { get; }

        public TeamPageInputStartedEvent(TaskCompletionSource<bool> taskCompletionSource, TeamInputType inputType)
        {
            _taskCompletionSource = taskCompletionSource;
            InputType = inputType;
            ValidationTask = _taskCompletionSource.Task;
        }

        public Task WaitForResultAsync()
        {
            return _taskCompletionSource.Task;
        }

        public void Complete()
        {
            // SetResult throws if the source already holds a result.
            _taskCompletionSource.SetResult(false);
        }
    }
}
