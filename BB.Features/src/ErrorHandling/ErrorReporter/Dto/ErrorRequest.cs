/*
 * Body of the error/log call: the report text, its signature and the client version.
 */
namespace BB.Features.ErrorHandling.ErrorReporter.Dto
{
	internal class ErrorRequest
	{
		public string sig;
		public string clientVersion;
		public string payload;
	}
}
