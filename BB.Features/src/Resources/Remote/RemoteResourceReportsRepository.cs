/*
 * In-memory set of bundle ids: adding an id twice keeps one entry, and Clear empties the set.
 */
using System.Collections.Generic;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceReportsRepository : IRemoteResourceReportsRepository
    {
        private readonly HashSet<string> _bundles = new HashSet<string>();

        public void Add(string bundleId)
        {
            _bundles.Add(bundleId);
        }

        public bool Contains(string bundleId)
        {
            return _bundles.Contains(bundleId);
        }

        public void Clear()
        {
            _bundles.Clear();
        }
    }
}
