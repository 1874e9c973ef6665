/*
 * Plain data pairing a package id with its version string.
 */
namespace BB.Features.Resources.Remote.Models
{
public class RemoteResourcePackageConfiguration
{
	public string Id;

	public string Version;
}
}
