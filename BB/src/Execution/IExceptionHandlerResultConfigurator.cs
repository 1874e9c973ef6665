/*
 * Picks a handler outcome and returns the ExecutionStrategyBuilder, so configuration can keep
 * chaining.
 */
namespace BB.Execution
{
	
	public interface IExceptionHandlerResultConfigurator
	{
		ExecutionStrategyBuilder Retry();
		ExecutionStrategyBuilder Return();
		ExecutionStrategyBuilder Throw();
		ExecutionStrategyBuilder Continue();
	}
}
