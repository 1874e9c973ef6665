/*
 * Error-report context tagging a failure with the Resources domain and a message of "bundleId:"
 * followed by the id.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Resources.Remote.Models
{
internal class RemoteResourceErrorContext : ErrorContextBase
{
	public string bundle_id;

	public override DomainCode DomainCode => DomainCode.Resources;

	public override string DomainMessage => $"bundleId:{bundle_id}";

	public RemoteResourceErrorContext(string bundleId)
	{
		bundle_id = bundleId;
	}
}
}
