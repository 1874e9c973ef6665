/*
 * Base for handler factories: it stores which ExceptionHandlerResult the built handler will
 * report, and each setter returns the builder so configuration can continue as a chain.
 */
namespace BB.Execution
{
    public abstract class ExceptionHandlerResultConfiguratorBase : IExceptionHandlerResultConfigurator
    {
        private readonly ExecutionStrategyBuilder _builder;

        /// <summary>
        /// Stays at its default value until one of the four methods runs. If several are called,
        /// the last call wins.
        /// </summary>
        protected ExceptionHandlerResult Result;

        protected ExceptionHandlerResultConfiguratorBase(ExecutionStrategyBuilder builder)
        {
            _builder = builder;
        }

        public ExecutionStrategyBuilder Retry()
        {
            Result = ExceptionHandlerResult.Retry;
            return _builder;
        }
    
        public ExecutionStrategyBuilder Return()
        {
            Result = ExceptionHandlerResult.Return;
            return _builder;
        }

        public ExecutionStrategyBuilder Throw()
        {
            Result = ExceptionHandlerResult.Throw;
            return _builder;
        }

        public ExecutionStrategyBuilder Continue()
        {
            // Continue maps to Next, which lets the strategy try the next matching handler.
            Result = ExceptionHandlerResult.Next;
            return _builder;
        }
    }
}
