/*
 * An ErrorReport that also carries a domain object of any type and its DomainCode.
 */
namespace BB.Features.ErrorHandling.ErrorReporter.Dto
{
	// The names here are intentionally without CamelCase naming because of the server-side required schema
	internal class ErrorWithContextReport : ErrorReport
	{
		public object domain;

		public DomainCode domain_code;
	}
}
