/*
 * Helpers that tie a parent controller to the outcome of a child controller or an async event.
 * AddControllerWithResultAsync attaches a child, awaits its Result and removes it afterwards in
 * every case. The WaitForResult overloads await a result and continue only while the waiting
 * controller has not been stopped, and they drop errors that arrive after that stop.
 * DispatchAsyncEventAsync bubbles an event and hands back the task that finishes when the event is
 * completed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using XLog;

namespace BB.Controllers
{
    public static class ControllerExtensions
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ControllerExtensions));

        /// <summary>
        /// StopToken of the child is read after AddController, so the parent must be Running; a
        /// child that was not started makes StopToken throw.
        /// </summary>
        public static async Task<OperationResult<TResult>> AddControllerWithResultAsync<TResult>(this ControllerBase parentController, ControllerWithResultBase<TResult> controller, CancellationToken token = default(CancellationToken))
        {
            parentController.AddController(controller);

            var cts = CancellationTokenSource.CreateLinkedTokenSource(token, controller.StopToken);
            try
            {
                var result = await controller.Result.WithFastCancellation(cts.Token);
                return new OperationResult<TResult>(result);
            }
            catch (OperationCanceledException)
            {
                // Cancellation from either the caller's token or the child's stop token yields an
                // OperationResult built with no argument instead of an exception.
                return new OperationResult<TResult>();
            }
            finally
            {
                // Removal stops and disposes the child on success, cancellation and error alike.
                parentController.RemoveController(controller);
                cts.Dispose();
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it and the exception rethrown below is not returned
        /// to them.
        /// </summary>
        public static async void WaitForResult<TResult>(this ControllerBase controller, Task<TResult> controllerResultTask, Func<TResult, Task> processTaskFunc)
        {
            try
            {
                var result = await controllerResultTask;
                // A result that arrives after the controller was stopped is dropped without
                // calling processTaskFunc.
                if (!controller.StopToken.IsCancellationRequested)
                {
                    await processTaskFunc(result);
                }
            }
            catch (Exception e)
            {
                // After a stop, errors are discarded silently; before it they are logged and
                // rethrown.
                if (!controller.StopToken.IsCancellationRequested)
                {
                    Log.Error("Error during controller navigation in " + controller.GetType().Name, e);
                    throw;
                }
            }
        }

        public static async void WaitForResult<TResult, TArgument>(this ControllerBase controller, Task<TResult> controllerResultTask, TArgument arg, Func<TResult, TArgument, Task> processTaskFunc)
        {
            try
            {
                var result = await controllerResultTask;
                if (!controller.StopToken.IsCancellationRequested)
                {
                    await processTaskFunc(result, arg);
                }
            }
            catch (Exception e)
            {
                if (!controller.StopToken.IsCancellationRequested)
                {
                    Log.Error("Error during controller navigation in " + controller.GetType().Name, e);
                    throw;
                }
            }
        }

        public static async void WaitForResult<TResult>(this ControllerBase controller, ControllerWithResultBase<TResult> executingController, Func<ControllerBase, TResult, Task> processTaskFunc)
        {
            try
            {
                var result = await executingController.Result;
                if (!controller.StopToken.IsCancellationRequested)
                {
                    // The callback receives the child controller together with its result.
                    await processTaskFunc(executingController, result);
                }
            }
            catch (Exception e)
            {
                if (!controller.StopToken.IsCancellationRequested)
                {
                    Log.Error("Error during controller navigation in " + controller.GetType().Name, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a Task and runs no continuation, so callers await completion themselves; the
        /// same stop rule decides whether errors are rethrown.
        /// </summary>
        public static async Task WaitForResultAsync(this ControllerBase controller, ControllerWithResultBase executingController)
        {
            try
            {
                await executingController.Result;
            }
            catch (Exception e)
            {
                if (!controller.StopToken.IsCancellationRequested)
                {
                    Log.Error("Error during controller navigation in " + controller.GetType().Name, e);
                    throw;
                }
            }
        }

        public static async Task WaitForResultAsync<T>(this ControllerBase controller, ControllerWithResultBase<T> executingController)
        {
            try
            {
                await executingController.Result;
            }
            catch (Exception e)
            {
                if (!controller.StopToken.IsCancellationRequested)
                {
                    Log.Error("Error during controller navigation in " + controller.GetType().Name, e);
                    throw;
                }
            }
        }

        public static Task DispatchAsyncEventAsync(this ControllerBase controller, IAsyncEvent e)
        {
            controller.DispatchBubblingEvent(e);
            // The task finishes when a handler, or the ignore path of DispatchBubblingEvent,
            // completes the event; if no controller handles it, DispatchBubblingEvent throws at
            // the root before this line.
            return e.WaitForResultAsync();
        }

        public static void RemoveIfNotNull(this ControllerBase controller, ControllerBase controllerToRemove, bool dispose = true)
        {
            if (controllerToRemove == null)
            {
                return;
            }
            controller.RemoveController(controllerToRemove, dispose);
        }
    }
}
