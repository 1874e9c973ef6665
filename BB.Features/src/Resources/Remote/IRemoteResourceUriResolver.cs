/*
 * Resolves a version from a path, or a resource from a package id, version and name.
 */
namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceUriResolver
    {
        string ResolveVersion(string path);
        string ResolveResource(string packageId, string version, string packageName);
    }
}
