/*
 * Set takes a mutable list of packages, while Get hands back a read-only one.
 */
using BB.Features.Resources.Remote.Models;
using System.Collections.Generic;

namespace BB.Features.Resources.Remote.Cache
{
    public interface IRemoteResourcePackagesCache
    {
        IReadOnlyList<RemoteResourcePackage> Get();
        void Set(List<RemoteResourcePackage> packages);
    }
}
