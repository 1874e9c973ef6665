/*
 * Helpers for async event delegates, fire-and-forget tasks, cancellable waits and channel writes.
 * InvokeAsync calls each handler of a multicast Func and joins their tasks. AvoidUnobserved marks
 * faults as observed. WithCancellation lets a wait end early through a token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace IXTALOR {
    internal static class AsyncExtensions {
        /// <summary>
        /// Runs every handler of the event and waits for all; no handler means nothing to wait for.
        /// </summary>
        public static Task InvokeAsync<T>(this Func<T, Task> handler, T argument) {
            if (handler == null) {
                return Task.CompletedTask;
            }

            // Handlers start in invocation order as WhenAll enumerates the selection. A handler
            // that throws synchronously ends InvokeAsync with that exception, and the handlers
            // after it are not called.
            return Task.WhenAll(handler.GetInvocationList().Cast<Func<T, Task>>().Select(h => h(argument)));
        }

        public static Task InvokeAsync<T1, T2>(this Func<T1, T2, Task> handler, T1 first, T2 second) {
            if (handler == null) {
                return Task.CompletedTask;
            }

            return Task.WhenAll(handler.GetInvocationList().Cast<Func<T1, T2, Task>>().Select(h => h(first, second)));
        }

        public static void AvoidUnobserved(this Task task) {
            // Reading Exception marks the fault as observed, so it is not reported as unobserved;
            // the continuation runs only on a fault.
            task.ContinueWith(t => _ = t.Exception, CancellationToken.None,
                              TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously,
                              TaskScheduler.Default);
        }

        public static Task WithAvoidUnobserved(this Task task) {
            task.AvoidUnobserved();
            return task;
        }

        public static Task<T> WithCancellation<T>(this ValueTask<T> task, CancellationToken cancellationToken) {
            return task.AsTask().WithCancellation(cancellationToken);
        }

        /// <summary>
        /// Stops waiting when the token fires; the task itself goes on.
        /// </summary>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken) {
            if (!cancellationToken.CanBeCanceled || task.IsCompleted) {
                return await task.ConfigureAwait(false);
            }

            // Asynchronous continuations keep the awaiting code from running inline inside the
            // Cancel call that fires the registration.
            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Disposing the registration when the wait ends stops the token from holding the
            // callback.
            using (cancellationToken.Register(() => cancelled.TrySetResult(true))) {
                if (await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false) != task) {
                    // The abandoned task may still fault after this wait ends, so that fault is
                    // marked as observed here.
                    task.AvoidUnobserved();
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            // Awaiting the finished task rethrows its own exception or cancellation.
            return await task.ConfigureAwait(false);
        }

        public static Task WritePayloadAsync<T>(this ChannelWriter<T> writer, T payload,
                                                CancellationToken cancellationToken) {
            // WriteAsync returns a ValueTask, which becomes a Task here so callers can combine it
            // with other tasks.
            return writer.WriteAsync(payload, cancellationToken).AsTask();
        }
    }
}
