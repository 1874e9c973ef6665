/*
 * Holds delegates for one, two or three exception types until fluent configuration is done, then
 * builds the matching ExceptionHandler. Each factory inherits Retry, Return, Throw and Continue
 * from ExceptionHandlerResultConfiguratorBase. Calling one of them records the result and hands
 * back the builder, and Create later copies that recorded result into the new handler. Create must
 * therefore be called after the result is chosen, because the value is read at creation time and
 * is not linked to the handler afterwards.
 */
using System;
using System.Threading.Tasks;

namespace BB.Execution
{
    public class ExceptionHandlerFactory<TException> : ExceptionHandlerResultConfiguratorBase
        where TException : Exception
    {
        private readonly Func<TException, Task> _func;
        private readonly Func<TException, bool> _predicate;

        public ExceptionHandlerFactory(ExecutionStrategyBuilder builder, Func<TException,Task> func, Func<TException, bool> predicate) : base(builder)
        {
            _func = func;
            _predicate = predicate;
        }

        /// <summary>
        /// Each call builds a new handler with the Result held at that moment. Changing the result
        /// later affects only handlers created afterwards.
        /// </summary>
        public IExceptionHandler Create()
        {
            return new ExceptionHandler<TException>(Result, _func, _predicate);
        }
    }

    public class ExceptionHandlerFactory<TException1, TException2> : ExceptionHandlerResultConfiguratorBase
        where TException1 : Exception
        where TException2 : Exception
    {
        private readonly Func<TException1, Task> _func1;
        private readonly Func<TException2, Task> _func2;
        private readonly Func<TException1, bool> _predicate1;
        private readonly Func<TException2, bool> _predicate2;

        /// <summary>
        /// Predicates are required parameters here, unlike the optional ones on the handler
        /// constructor, but null is still accepted and means no filtering.
        /// </summary>
        public ExceptionHandlerFactory(ExecutionStrategyBuilder builder, Func<TException1, Task> func1, Func<TException2, Task> func2,
            Func<TException1, bool> predicate1, Func<TException2, bool> predicate2) : base(builder)
        {
            _func1 = func1;
            _func2 = func2;
            _predicate1 = predicate1;
            _predicate2 = predicate2;
        }

        public IExceptionHandler Create()
        {
            return new ExceptionHandler<TException1, TException2>(Result, _func1, _func2, _predicate1, _predicate2);
        }
    }

    public class ExceptionHandlerFactory<TException1, TException2, TException3> : ExceptionHandlerResultConfiguratorBase
        where TException1 : Exception
        where TException2 : Exception
        where TException3 : Exception
    {
        private readonly Func<TException1, Task> _func1;
        private readonly Func<TException2, Task> _func2;
        private readonly Func<TException3, Task> _func3;
        private readonly Func<TException1, bool> _predicate1;
        private readonly Func<TException2, bool> _predicate2;
        private readonly Func<TException3, bool> _predicate3;

        public ExceptionHandlerFactory(ExecutionStrategyBuilder builder, Func<TException1, Task> func1, Func<TException2, Task> func2, Func<TException3, Task> func3,
            Func<TException1, bool> predicate1, Func<TException2, bool> predicate2, Func<TException3, bool> predicate3) : base(builder)
        {
            _func1 = func1;
            _func2 = func2;
            _func3 = func3;
            _predicate1 = predicate1;
            _predicate2 = predicate2;
            _predicate3 = predicate3;
        }

        /// <summary>
        /// The order of the three types is kept, so the first one whose type and predicate match
        /// handles the exception.
        /// </summary>
        public IExceptionHandler Create()
        {
            return new ExceptionHandler<TException1, TException2, TException3>(Result, _func1, _func2, _func3, _predicate1, _predicate2, _predicate3);
        }
    }
}
