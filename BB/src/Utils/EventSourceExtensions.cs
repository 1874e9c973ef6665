/*
 * Turns the next event of an event source into an awaitable result. Each overload subscribes a
 * handler that removes itself and completes with the event value, or with Completed. A
 * registration on a linked token removes the handler and completes as cancelled. The four
 * overloads differ only in source type and in whether the event carries a value.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Events;

namespace BB.Utils
{
    public static class EventSourceExtensions
    {
        public static async Task<IOperationResult> WaitSafeAsync(this EventSource @this, CancellationToken token)
        {
            // Both the handler and the cancellation callback use TrySetResult, so whichever runs
            // first decides the result and the later call has no effect.
            var completion = new TaskCompletionSource<IOperationResult>();
            using var cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);

            cancellation.Token.Register(() =>
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(OperationResult.Cancelled);
            });

            @this.Subscribe(Handler);

            // Awaiting here keeps the linked token source alive until the event or cancellation
            // has completed the task; it is disposed when the method returns.
            return await completion.Task;

            void Handler()
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(OperationResult.Completed);
            }
        }

        public static async Task<IOperationResult<T>> WaitSafeAsync<T>(this EventSource<T> @this, CancellationToken token)
        {
            var completion = new TaskCompletionSource<IOperationResult<T>>();
            using var cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);

            cancellation.Token.Register(() =>
            {
                @this.Unsubscribe(Handler);
                // Here the parameterless result stands for cancellation, while the handler wraps
                // the received value instead.
                completion.TrySetResult(new OperationResult<T>());
            });

            @this.Subscribe(Handler);

            return await completion.Task;

            void Handler(T result)
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(new OperationResult<T>(result));
            }
        }

        /// <summary>
        /// Same flow as the EventSource overload, for a HistoricalEventSource.
        /// </summary>
        public static async Task<IOperationResult> WaitSafeAsync(this HistoricalEventSource @this, CancellationToken token)
        {
            var completion = new TaskCompletionSource<IOperationResult>();
            using var cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);

            cancellation.Token.Register(() =>
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(OperationResult.Cancelled);
            });

            @this.Subscribe(Handler);

            return await completion.Task;

            void Handler()
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(OperationResult.Completed);
            }
        }

        public static async Task<IOperationResult<T>> WaitSafeAsync<T>(this HistoricalEventSource<T> @this, CancellationToken token)
        {
            var completion = new TaskCompletionSource<IOperationResult<T>>();
            using var cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);

            cancellation.Token.Register(() =>
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(new OperationResult<T>());
            });

            @this.Subscribe(Handler);

            return await completion.Task;

            void Handler(T result)
            {
                @this.Unsubscribe(Handler);
                completion.TrySetResult(new OperationResult<T>(result));
            }
        }
    }
}
