/*
 * Wraps a result value. TResult is covariant (out), so an IExecutionResult<string> converts to
 * IExecutionResult<object>.
 */
namespace BB.Execution
{
	public interface IExecutionResult<out TResult>
	{
		TResult Result { get; }
	}
}
