/*
 * Runs an asynchronous operation and consults the configured handlers when it throws. Matching
 * handlers run in sequence order. Next moves on to the following handler, Throw rethrows the
 * original exception with its stack trace kept, Return stops and reports Cancelled, and Retry runs
 * the operation again. Cancellation observed at any check turns the outcome into Cancelled instead
 * of an exception.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;

namespace BB.Execution
{
    public class ExecutionStrategy : IExecutionStrategy
    {
        protected readonly System.Collections.Generic.IEnumerable<IExceptionHandler> ExceptionHandler;

        public ExecutionStrategy(System.Collections.Generic.IEnumerable<IExceptionHandler> exceptionHandler)
        {
            ExceptionHandler = exceptionHandler;
        }

        public async Task<IOperationResult> ExecuteAsync(Func<Task> taskFunc, CancellationToken cancellation)
        {
            do
            {
                try
                {
                    await taskFunc().WithFastCancellation(cancellation);
                    // A cancellation request that arrives while the task runs still reports
                    // Cancelled, even if the task finished.
                    return cancellation.IsCancellationRequested ? OperationResult.Cancelled : OperationResult.Completed;
                }
                catch (Exception e)
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }
                
                    // Starting from Throw means an exception that no handler claims is rethrown.
                    var result = ExceptionHandlerResult.Throw;

                    foreach (var exceptionHandler in ExceptionHandler.Where(h=>h.CanHandle(e)))
                    {
                        result = await exceptionHandler.HandleAsync(e);
                        
                        if (cancellation.IsCancellationRequested)
                        {
                            return OperationResult.Cancelled;
                        }

                        switch (result)
                        {
                            case ExceptionHandlerResult.Next:
                                continue;
                            case ExceptionHandlerResult.Throw:
                                ExceptionDispatchInfo.Capture(e).Throw();
                                break;
                            case ExceptionHandlerResult.Return:
                                return OperationResult.Cancelled;
                        }

                        // Reached for Retry, or any other value, and this stops the handler
                        // search.
                        break;
                    }

                    // This also covers the case where every matching handler answered Next: the
                    // last result is Next, so the exception is rethrown.
                    if (result != ExceptionHandlerResult.Retry)
                    {
                        ExceptionDispatchInfo.Capture(e).Throw();
                    }
                }
            } while (!cancellation.IsCancellationRequested);

            return OperationResult.Cancelled;
        }
    }
}
