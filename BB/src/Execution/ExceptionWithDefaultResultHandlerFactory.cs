/*
 * Collects a callback, a predicate and a default value. Once a result is chosen through the
 * inherited configurator methods, it builds an ExceptionWithDefaultResultHandler that carries that
 * value.
 */
using System;
using System.Threading.Tasks;

namespace BB.Execution
{
    public class ExceptionWithDefaultResultHandlerFactory<TException, TResult> : ExceptionHandlerResultConfiguratorBase 
        where TException : Exception
    {
        private readonly Func<TException, Task> _func;
        private readonly Func<TException, bool> _predicate;
        private readonly TResult _defaultResult;

        public ExceptionWithDefaultResultHandlerFactory(ExecutionStrategyBuilder builder, Func<TException,Task> func, Func<TException, bool> predicate, TResult defaultResult) : base(builder)
        {
            _func = func;
            _predicate = predicate;
            _defaultResult = defaultResult;
        }

        /// <summary>
        /// Like the other factories, this reads Result when it is called, so the result must be
        /// chosen first.
        /// </summary>
        public IExceptionHandler Crete()
        {
            return new ExceptionWithDefaultResultHandler<TException, TResult>(Result, _func, _predicate, _defaultResult);
        }
    }
}
