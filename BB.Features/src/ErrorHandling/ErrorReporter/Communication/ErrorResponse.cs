/*
 * Reply to an error report; success holds the flag the server returns.
 */
namespace BB.Features.ErrorHandling.ErrorReporter.Communication
{
	public class ErrorResponse
	{
		public bool success;
	}
}
