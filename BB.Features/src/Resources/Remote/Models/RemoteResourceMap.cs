/*
 * Data holder for an array of package configurations, each an id and a version.
 */
namespace BB.Features.Resources.Remote.Models
{
public class RemoteResourceMap
{
	public RemoteResourcePackageConfiguration[] Packages;
}
}
