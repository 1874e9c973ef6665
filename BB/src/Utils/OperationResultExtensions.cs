/*
 * Adapters for Core operation results: wrapping data, collapsing nested results, converting task
 * result types that Task's invariance blocks, and disposing a finished operation's disposable
 * payload when the flow it feeds has been cancelled. The disposal helpers let an async flow drop
 * results it no longer needs without leaking them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Utils
{
    public static class OperationResultExtensions
    {
        public static IOperationResult<T> ToOperation<T>(this T data)
        {
            return new OperationResult<T>(data);
        }

        /// <summary>
        /// Use it to chain tasks like: product => Task(int toPurchase, string product) where result can be null
        /// Fix for next line:
        ///  var result = await (await LoadUserSettingsAsync().Then(userSettings => UpdateAppModelAsync(userSettings)));
        /// </summary>
        public static async Task<IOperationResult<T>> FlattenAsync<T>(
            this Task<IOperationResult<IOperationResult<T>>> operationTask)
        {
            return Flatten(await operationTask);
        }

        public static IOperationResult<T> Flatten<T>(this IOperationResult<IOperationResult<T>> operation)
        {
            // When the outer operation did not complete, a result from the parameterless
            // constructor stands in. Otherwise the inner result is returned as is and keeps its
            // own state.
            if (!operation.IsCompleted)
            {
                IOperationResult<T> next = new OperationResult<T>();
                return next;
            }

            return operation.Result;
        }

        public static async Task<IOperationResult<T>> AsInterfaceAsync<T>(this Task<OperationResult<T>> operationTask)
        {
            // Awaiting and returning converts OperationResult<T> to IOperationResult<T>, which the
            // task itself cannot be cast to.
            return await operationTask;
        }

        /// <summary>
        /// The form for a result already awaited (the gradual unlock's tab decoration factory).
        /// </summary>
        public static Task<IOperationResult<T>> AsInterfaceAsync<T>(this IOperationResult<T> operation)
        {
            return Task.FromResult(operation);
        }

        public static Task<IOperationResult<TOut>> AsCovariantAsync<TOut, TIn>(this Task<IOperationResult<TIn>> operationTask)
            where TIn : class, TOut
        {
            return InternalAsCovariantAsync();

            async Task<IOperationResult<TOut>> InternalAsCovariantAsync()
            {
                // Relies on the result interface converting from TIn to TOut; the class constraint
                // makes that conversion by reference.
                var result = await operationTask;
                return result;
            }
        }
        
        // Use it for all operations that return disposables and delay the execution. It makes complete disposal of incoming data if token is cancelled
        public static async Task<OperationResult<TOut>> AsCovariantSafeAsync<TOut, TIn>(
            this Task<OperationResult<TIn>> operationTask, CancellationToken token)
            where TIn : class, TOut, IDisposable
        {
            var operation = await operationTask;
            // A cancelled operation or a cancelled token both end here: any completed payload is
            // disposed and a parameterless result returned, so the payload is not handed on.
            if (operation.IsCancelled || token.IsCancellationRequested)
            {
                operation.DisposeIfCompleted();
                return new OperationResult<TOut>();
            }

            return new OperationResult<TOut>(operation.Result);
        }
        
        public static async Task<OperationResult<T>> ThenDisposeResultIfCancelledAsync<T>(
            this Task<OperationResult<T>> operationResultTask, CancellationToken token) where T : class, IDisposable
        {
            var operation = await operationResultTask;
            // Only a completed operation under a cancelled token is disposed and replaced; every
            // other case passes through unchanged.
            if (operation.IsCompleted && token.IsCancellationRequested)
            {
                operation.Result?.Dispose();
                return new OperationResult<T>();
            }

            return operation;
        }
        
        public static void DisposeIfCompleted<T>(this IOperationResult<T> operationResult) where T: class, IDisposable
        {
            if (operationResult.IsCompleted)
                operationResult.Result?.Dispose();
        }

        /// <summary>
        /// Matches array results, disposing each element and skipping nulls; the IReadOnlyList
        /// overload below does the same.
        /// </summary>
        public static void DisposeIfCompleted<T>(this IOperationResult<T[]> operationResult) where T: class, IDisposable
        {
            if (operationResult.IsCompleted)
            {
                if (operationResult.Result != null)
                {
                    foreach (var item in operationResult.Result)
                    {
                        item?.Dispose();
                    }
                }
            }
        }
        
        public static void DisposeIfCompleted<T>(this IOperationResult<System.Collections.Generic.IReadOnlyList<T>> operationResult) where T: class, IDisposable
        {
            if (operationResult.IsCompleted)
            {
                if (operationResult.Result != null)
                {
                    foreach (var item in operationResult.Result)
                    {
                        item?.Dispose();
                    }
                }
            }
        }

        public static bool TryGetResult<T>(this IOperationResult<T> operation, out T result, CancellationToken token)
        {
            if (operation.IsCompleted)
            {
                // When the token is cancelled the result is disposed, yet the out value still
                // holds it and the method returns false, so callers use it only on true.
                result = operation.Result;
                
                if (token.IsCancellationRequested)      // Token is cancelled -> flow is cancelled
                {
                    (result as IDisposable)?.Dispose();
                    return false;
                }
                
                return true;
            }

            result = default;
            return false;
        }

        public static bool IsCompletedAndResultTrue(this OperationResult<bool> operation)
        {
            return operation.IsCompleted && operation.Result;
        }

        public static bool IsFailedOrCancelled(this IOperationResult operation)
        {
            // Any state other than completed counts here.
            return !operation.IsCompleted;
        }
    }
}
