/*
 * Wraps several handlers as one: it claims an exception when any member does, runs the first
 * member that claims it, and then returns its own fixed result rather than that member's.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Execution
{
    public abstract class CompositeExceptionHandler : IExceptionHandler
    {
        private readonly ExceptionHandlerResult _result;
        private readonly IExceptionHandler[] _handlers;

        protected CompositeExceptionHandler(ExceptionHandlerResult result, params IExceptionHandler[] handlers)
        {
            _result = result;
            _handlers = handlers;
        }
        
        public bool CanHandle(Exception e)
        {
            return _handlers.Any(h => h.CanHandle(e));
        }

        public async Task<ExceptionHandlerResult> HandleAsync(Exception e)
        {
            // First throws when no member claims e.
            await _handlers.First(h => h.CanHandle(e)).HandleAsync(e);

            return _result;
        }
    }
}
