// Replaces the RemoteResources library's bundle (stand-in written from the game's callers).
using System.Collections.Generic;

namespace RemoteResources
{
    /// <summary>
    /// Resources that are downloaded together under one id.
    /// </summary>
    public class RemoteResourceBundle<TBundleId, TResource>
    {
        public TBundleId Id { get; set; }

        public List<TResource> Resources { get; } = new List<TResource>();
    }
}
