// Replaces the RemoteResources library's resource state store interface (stand-in written from the game's callers).
using System.Collections.Generic;

namespace RemoteResources
{
    /// <summary>
    /// Keeps what is known about downloaded resources: the downloader updates a resource after
    /// each download and deletes one whose file proved invalid.
    /// </summary>
    public interface IRemoteResourceSettings<TBundleId, TResource>
    {
        void Initialize();

        List<TResource> Get(TBundleId bundleId);

        void Set(TBundleId bundleId, List<TResource> resources);

        void Update(TResource resource);

        void Delete(TResource resource);
    }
}
