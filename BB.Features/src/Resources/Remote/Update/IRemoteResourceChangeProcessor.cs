/*
 * Applies added, removed or updated bundles, each given as a dictionary from a string key to a
 * list of packages.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using System.Collections.Generic;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceChangeProcessor
    {
        void Add(IDictionary<string, IList<RemoteResourcePackage>> bundles);
        void Remove(IDictionary<string, IList<RemoteResourcePackage>> bundles);
        void Update(IDictionary<string, IList<RemoteResourcePackage>> bundles);
    }
}
