/*
 * Turns a remote resource map into an array of bundles of string-keyed remote packages.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote.BundleGenerators
{
    public interface IRemoteResourceBundleGenerator
    {
        RemoteResourceBundle<string, RemoteResourcePackage>[] GenerateBundles(RemoteResourceMap map);
    }
}
