/*
 * Extension helpers that turn a sequence of tasks that already exist into an array of delegates,
 * each returning its own captured task, for callers that expect task factories rather than tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Utils;
using Core;


namespace BB.UnitOfWork
{
    public static class TransactionFacadeHelper
    {
        public static Func<Task<OperationResult<T>>>[] WrapTasksWithFunc<T>(
            this IEnumerable<Task<OperationResult<T>>> loadingTasks)
        {
            var result = new List<Func<Task<OperationResult<T>>>>();
            foreach (var loadingTask in loadingTasks)
            {
                // Each foreach iteration captures its own loadingTask, so every delegate returns a
                // different task; invoking a delegate does not start the work again.
                result.Add(() => loadingTask);
            }
            return result.ToArray();
        }

        public static Func<Task<IOperationResult<T>>>[] WrapTasksWithFunc<T>(
            this IEnumerable<Task<IOperationResult<T>>> loadingTasks)
        {
            // Wraps tasks of the interface result type the same way, mapping each task t to a
            // delegate that returns t through SelectArray.
            return loadingTasks
                .SelectArray<Task<IOperationResult<T>>, Func<Task<IOperationResult<T>>>>
                    (t => () => t);
        }
    }
}
