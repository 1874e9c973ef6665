/*
 * A type-matched handler that also carries a fixed TResult value, exposed through
 * IExecutionResult. Matching, the callback and the reported result all come unchanged from the
 * ExceptionHandler<TException> base.
 */
using System;
using System.Threading.Tasks;

namespace BB.Execution
{
    public class ExceptionWithDefaultResultHandler<TException, TResult> : ExceptionHandler<TException>, IExecutionResult<TResult>
        where TException : Exception
    {        
        private readonly TResult _result;

        public ExceptionWithDefaultResultHandler(ExceptionHandlerResult result, Func<TException, Task> func, Func<TException, bool> predicate, TResult defaultResult) : base(result, func, predicate)
        {
            _result = defaultResult;
        }

        public TResult Result => _result;
    }
}
