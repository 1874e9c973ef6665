/*
 * Schedules a synchronous action or a task-returning function against the apparatus. Each call is
 * awaitable and cancellable by token, and the scheduler itself is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Reels
{
    internal interface IApparatusScheduler : IDisposable
    {
        Task ScheduleActionAsync(Action<IApparatus> action, CancellationToken token);
        Task ScheduleTaskFuncAsync(Func<IApparatus, Task> taskFunc, CancellationToken token);
    }
}
