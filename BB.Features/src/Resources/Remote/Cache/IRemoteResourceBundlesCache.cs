/*
 * Gets and sets a whole array of remote resource bundles at once; there is no access to single
 * bundles.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote.Cache
{
    public interface IRemoteResourceBundlesCache
    {
        RemoteResourceBundle<string, RemoteResourcePackage>[] Get();
        void Set(RemoteResourceBundle<string, RemoteResourcePackage>[] bundles);
    }
}
