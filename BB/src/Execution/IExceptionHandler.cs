/*
 * An exception handler first says whether it can handle an exception. It then asynchronously
 * returns Next, Throw, Retry or Return.
 */
using System;
using System.Threading.Tasks;

namespace BB.Execution
{
	public enum ExceptionHandlerResult
	{
		Next,
		Throw,
		Retry,
		Return
	}
	
	public interface IExceptionHandler
	{
		bool CanHandle(Exception e);

		Task<ExceptionHandlerResult> HandleAsync(Exception e);
		
	}
}
