/*
 * Keeps remote packages grouped under string keys, with Initialize, single or bulk Update, and
 * Clear, plus a read-only view of all entries.
 */
using BB.Features.Resources.Remote.Models;
using System.Collections.Generic;

namespace BB.Features.Resources.Remote.Cache
{
    public interface IRemoteResourceLastSessionCache
    {
        IReadOnlyDictionary<string, IReadOnlyList<RemoteResourcePackage>> GetAll();

        void Initialize();
        void Update(RemoteResourcePackage package);
        void Update(IEnumerable<RemoteResourcePackage> packages);
        void Clear();
    }
}
