using System;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Utils
{
    public static class OperationResultTaskExtensions
    {
        /// <summary>
        /// The task's result, or a cancelled result as soon as the token is cancelled or the task itself is cancelled.
        /// </summary>
        public static async Task<OperationResult<T>> WithSafeCancellationAsync<T>(this Task<OperationResult<T>> task, CancellationToken token)
        {
            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (token.Register(() => cancelled.TrySetResult(true)))
            {
                if (await Task.WhenAny(task, cancelled.Task) != task)
                {
                    return new OperationResult<T>();
                }
            }

            try
            {
                return await task;
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<T>();
            }
        }
    }
}
