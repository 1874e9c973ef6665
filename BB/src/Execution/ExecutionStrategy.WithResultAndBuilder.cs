/*
 * Runs an async operation and handles its exceptions with an ordered set of exception handlers,
 * which decide to retry, rethrow or return a result. ExecutionStrategyBuilder collects one handler
 * factory per OnException or OnExceptions call. Build gives the strategy the handlers those
 * factories make, in registration order. ExecuteAsync consults the handlers that can handle a
 * caught exception in that order, and cancellation seen at any checkpoint yields an
 * OperationResult built without a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;

namespace BB.Execution
{
    public class ExecutionStrategy<TResult> : ExecutionStrategy, IExecutionStrategy<TResult>
    {
        public ExecutionStrategy(IEnumerable<IExceptionHandler> exceptionHandler) : base(exceptionHandler)
        {
        }

        public async Task<OperationResult<TResult>> ExecuteAsync(Func<Task<TResult>> taskFunc, CancellationToken cancellation)
        {
            // Each pass calls taskFunc anew, so Retry restarts the whole operation. No count or
            // delay limits this loop, so retrying goes on until another outcome or cancellation.
            while (!cancellation.IsCancellationRequested)
            {
                try
                {
                    var taskResult = await taskFunc().WithFastCancellation(cancellation);

                    // A task that finished after cancellation was requested still yields a result
                    // without a value, and its own value is dropped.
                    return cancellation.IsCancellationRequested
                        ? new OperationResult<TResult>()
                        : new OperationResult<TResult>(taskResult);
                }
                catch (Exception e)
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        return new OperationResult<TResult>();
                    }

                    // Throw is the starting value, so an exception that no handler can handle is
                    // rethrown.
                    var result = ExceptionHandlerResult.Throw;

                    // Next moves on to the next matching handler, and Throw rethrows. Return ends
                    // with the handler's IExecutionResult value if it has one. Any other value,
                    // such as Retry, stops the search. For example, if matching handlers A and B
                    // answer Next then Retry, result is Retry and the loop runs taskFunc again. If
                    // B also answered Next, result ends as Next and the exception is rethrown.
                    foreach (var exceptionHandler in ExceptionHandler.Where(h => h.CanHandle(e)))
                    {
                        result = await exceptionHandler.HandleAsync(e);

                        if (cancellation.IsCancellationRequested)
                        {
                            return new OperationResult<TResult>();
                        }

                        switch (result)
                        {
                            case ExceptionHandlerResult.Next:
                                continue;
                            case ExceptionHandlerResult.Throw:
                                // A bare throw rethrows the caught exception with its original
                                // stack trace.
                                throw;
                            case ExceptionHandlerResult.Return:
                                if (exceptionHandler is IExecutionResult<TResult> executionResult)
                                {
                                    return new OperationResult<TResult>(executionResult.Result);
                                }
                                return new OperationResult<TResult>();
                        }

                        break;
                    }

                    if (result == ExceptionHandlerResult.Retry)
                    {
                        continue;
                    }

                    throw;
                }
            }

            return new OperationResult<TResult>();
        }
    }

    public class ExecutionStrategyBuilder
    {
        /// <summary>
        /// The factories stay in registration order, and ExecuteAsync tries the handlers in that
        /// order, so an earlier registration decides first.
        /// </summary>
        private readonly List<Func<IExceptionHandler>> _exceptionHandlerFactories;

        public ExecutionStrategyBuilder()
        {
            _exceptionHandlerFactories = new List<Func<IExceptionHandler>>();
        }

        public IExceptionHandlerResultConfigurator OnException<TException>(Func<TException, Task> func = null, Func<TException, bool> predicate = null) where TException : Exception
        {
            var configurator = new ExceptionHandlerFactory<TException>(this, func, predicate);

            // Stores the factory method rather than a handler; handlers are created only when the
            // sequence from Build is enumerated.
            _exceptionHandlerFactories.Add(configurator.Create);

            return configurator;
        }

        public IExceptionHandlerResultConfigurator OnException<TException, TResult>(TResult executionResult, Func<TException, Task> func = null, Func<TException, bool> predicate = null) where TException : Exception
        {
            var configurator = new ExceptionWithDefaultResultHandlerFactory<TException, TResult>(this, func, predicate, executionResult);

            _exceptionHandlerFactories.Add(configurator.Crete);

            return configurator;
        }

        public IExceptionHandlerResultConfigurator OnExceptions<TException1, TException2>(
            Func<TException1, Task> func1 = null,
            Func<TException2, Task> func2 = null,
            Func<TException1, bool> predicate1 = null,
            Func<TException2, bool> predicate2 = null)
            where TException1 : Exception
            where TException2 : Exception
        {
            var configurator = new ExceptionHandlerFactory<TException1, TException2>(this, func1, func2, predicate1, predicate2);

            _exceptionHandlerFactories.Add(configurator.Create);

            return configurator;
        }

        public IExceptionHandlerResultConfigurator OnExceptions<TException1, TException2, TException3>(
            Func<TException1, Task> func1 = null,
            Func<TException2, Task> func2 = null,
            Func<TException3, Task> func3 = null,
            Func<TException1, bool> predicate1 = null,
            Func<TException2, bool> predicate2 = null,
            Func<TException3, bool> predicate3 = null)
            where TException1 : Exception
            where TException2 : Exception
            where TException3 : Exception
        {
            var configurator = new ExceptionHandlerFactory<TException1, TException2, TException3>(this, func1, func2, func3, predicate1, predicate2, predicate3);

            _exceptionHandlerFactories.Add(configurator.Create);

            return configurator;
        }

        public IExecutionStrategy Build()
        {
            // Select is deferred, so each Build call passes a fresh sequence over the shared
            // factory list.
            return new ExecutionStrategy(_exceptionHandlerFactories.Select(b => b()));
        }

        public IExecutionStrategy<TResult> Build<TResult>()
        {
            return new ExecutionStrategy<TResult>(_exceptionHandlerFactories.Select(b => b()));
        }
    }
}
