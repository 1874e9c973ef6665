/*
 * Turns delegates into handlers that match by exception type. The single-type handler claims a
 * TException, or a subtype, that passes the optional predicate, awaits the optional callback, and
 * returns the result fixed at construction. The two- and three-type versions build one such
 * handler per type and let the composite base pick the first that claims.
 */
using System;
using System.Threading.Tasks;

namespace BB.Execution
{
    public class ExceptionHandler<TException> : IExceptionHandler
        where TException : Exception
    {
        private readonly ExceptionHandlerResult _result;
        private readonly Func<TException, Task> _func;
        private readonly Func<TException, bool> _predicate;

        public ExceptionHandler(ExceptionHandlerResult result, Func<TException, Task> func, Func<TException, bool> predicate)
        {
            _result = result;
            _func = func;
            _predicate = predicate;
        }

        public bool CanHandle(Exception e)
        {
            // A null predicate accepts every exception of the type, and a non-null one is only
            // invoked after the type test succeeds.
            return e is TException exception && (_predicate == null || _predicate.Invoke(exception));
        }

        public async Task<ExceptionHandlerResult> HandleAsync(Exception e)
        {
            // The cast below relies on CanHandle having been checked. A null callback still yields
            // the configured result.
            if (_func != null)
            {
                await _func.Invoke((TException) e);
            }
            
            return _result;
        }
    }

    public class ExceptionHandler<TException1, TException2> : CompositeExceptionHandler
        where TException1 : Exception
        where TException2 : Exception
    {
        /// <summary>
        /// All inner handlers share one result and are tried in parameter order, so if TException1
        /// is a base of TException2 the second callback is never reached.
        /// </summary>
        public ExceptionHandler(ExceptionHandlerResult result, Func<TException1, Task> func1, Func<TException2, Task> func2,
            Func<TException1, bool> predicate1 = null, Func<TException2, bool> predicate2 = null)
            : base(result,
                new ExceptionHandler<TException1>(result, func1, predicate1),
                new ExceptionHandler<TException2>(result, func2, predicate2))
        {
        }
    }

    public class ExceptionHandler<TException1, TException2, TException3> : CompositeExceptionHandler
        where TException1 : Exception
        where TException2 : Exception
        where TException3 : Exception
    {
        public ExceptionHandler(ExceptionHandlerResult result, Func<TException1, Task> func1, Func<TException2, Task> func2, Func<TException3, Task> func3,
            Func<TException1, bool> predicate1 = null, Func<TException2, bool> predicate2 = null, Func<TException3, bool> predicate3 = null)
            : base(result,
                new ExceptionHandler<TException1>(result, func1, predicate1),
                new ExceptionHandler<TException2>(result, func2, predicate2),
                new ExceptionHandler<TException3>(result, func3, predicate3))
        {
        }
    }
}
