/*
 * Wraps an asynchronous call so that its outcome, either a value or the exception it threw,
 * becomes a plain object the caller inspects instead of catching.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Payments.Flows.Common
{
    internal class Result<T>
    {
        public readonly bool IsCompleted;
        public readonly T Data;
        public readonly Exception Exception;

        private Result(bool isCompleted, T data, Exception exception)
        {
            IsCompleted = isCompleted;
            Data = data;
            Exception = exception;
        }

        public bool IsFaulted => !IsCompleted;

        public static async Task<Result<T>> FromAsync(Func<Task<T>> taskFactory)
        {
            try
            {
                var data = await taskFactory();
                return new Result<T>(true, data, null);
            }
            catch (Exception exception)
            {
                // Any exception, including cancellation, is captured rather than rethrown, and
                // Data is left at the default of T.
                return new Result<T>(false, default, exception);
            }
        }
    }
}
