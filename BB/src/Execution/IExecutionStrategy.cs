/*
 * Runs an async function under a strategy. The untyped form returns IOperationResult, while the
 * generic form returns OperationResult<TResult> and makes its token optional.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Execution
{
	public interface IExecutionStrategy
	{
		Task<IOperationResult> ExecuteAsync(Func<Task> taskFunc, CancellationToken cancellation);
	}
	
	public interface IExecutionStrategy<TResult> : IExecutionStrategy
	{		
		Task<OperationResult<TResult>> ExecuteAsync(Func<Task<TResult>> taskFunc, CancellationToken cancellation = default);
	}
}
