/*
 * Runs queued async actions one at a time, in enqueue order. The queue and the current-run task
 * are shared by all callers. The first caller drains the queue. A caller that enqueues during a
 * run only adds to the queue and gets back a completed task, since the running loop picks its
 * action up. Cancellation stops further dequeues but leaves the remaining actions queued.
 */
using BB.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Utils
{
    public class ActionsExecutionQueue
    {
        private readonly CancellationToken _cancellationToken;
        private readonly Queue<Func<Task>> _actionsQueue = new Queue<Func<Task>>();
        private Task _currentActionTask = Task.CompletedTask;

        public event Action ExecutionCompleted = () => { };

        /// <summary>
        /// True while a drain loop is active, including while it awaits an action.
        /// </summary>
        public bool IsActionExecuting => !_currentActionTask.IsCompleted;

        public ActionsExecutionQueue(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
        }

        public Task EnqueueAndExecuteAsync(IEnumerable<Func<Task>> actions)
        {
            actions.ForEach(a => _actionsQueue.Enqueue(a));
            
            return ExecuteAsync();
        }

        public Task EnqueueAndExecuteAsync(Func<Task> action)
        {
            _actionsQueue.Enqueue(action);

            return ExecuteAsync();
        }

        private async Task ExecuteAsync()
        {
            if (_currentActionTask.IsCompleted)
            {
                var taskCompletionSource = new TaskCompletionSource<Unit>();
                // Set before the first await, so an action that enqueues more work sees a running
                // task and does not start a second loop.
                _currentActionTask = taskCompletionSource.Task;

                try
                {
                    while (_actionsQueue.Count > 0 && !_cancellationToken.IsCancellationRequested)
                    {
                        await _actionsQueue.Dequeue().Invoke();
                    }

                    // Raised even when cancellation cut the loop short. If an action throws, this is
                    // skipped, but the completion below still frees the queue.
                    ExecutionCompleted();
                }
                finally
                {
                    // Runs in finally so IsActionExecuting clears even when an action throws. The
                    // exception then reaches only the caller that started the run.
                    taskCompletionSource.SetResult(Unit.Nothing);
                }
            }
        }
    }
}
