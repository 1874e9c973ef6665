/*
 * Set of bundle names: adding a name twice keeps one entry, and names can never be removed.
 */
using System.Collections.Generic;

namespace BB.Features.Resources.Remote
{
    public class TrackableBundles
    {
        private readonly HashSet<string> _bundles = new HashSet<string>();

        public void Add(string bundle)
        {
            _bundles.Add(bundle);
        }

        public bool Contains(string bundle)
        {
            return _bundles.Contains(bundle);
        }
    }
}
