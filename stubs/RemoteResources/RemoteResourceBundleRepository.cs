// Replaces the RemoteResources library's bundle repository (stand-in written from the game's callers).
using System.Collections.Generic;
using System.Linq;

namespace RemoteResources
{
    /// <summary>
    /// The known bundles by id, in the order they were added. Adding a bundle whose id is known
    /// replaces the old one in its place; SetBundles replaces the whole set.
    /// </summary>
    public class RemoteResourceBundleRepository<TBundleId, TResource>
    {
        private readonly object _syncRoot = new object();
        private readonly List<RemoteResourceBundle<TBundleId, TResource>> _bundles = new List<RemoteResourceBundle<TBundleId, TResource>>();

        /// <summary>
        /// The bundle with the id when it is a TBundle, else null.
        /// </summary>
        public TBundle Get<TBundle>(TBundleId id) where TBundle : RemoteResourceBundle<TBundleId, TResource>
        {
            lock (_syncRoot) {
                var index = IndexOf(id);
                return index >= 0 ? _bundles[index] as TBundle : null;
            }
        }

        public TBundle[] GetAll<TBundle>() where TBundle : RemoteResourceBundle<TBundleId, TResource>
        {
            lock (_syncRoot) {
                return _bundles.OfType<TBundle>().ToArray();
            }
        }

        public void AddBundles(params RemoteResourceBundle<TBundleId, TResource>[] bundles)
        {
            lock (_syncRoot) {
                foreach (var bundle in bundles) {
                    var index = IndexOf(bundle.Id);
                    if (index >= 0) {
                        _bundles[index] = bundle;
                    }
                    else {
                        _bundles.Add(bundle);
                    }
                }
            }
        }

        public void SetBundles(params RemoteResourceBundle<TBundleId, TResource>[] bundles)
        {
            lock (_syncRoot) {
                _bundles.Clear();
            }

            AddBundles(bundles);
        }

        private int IndexOf(TBundleId id)
        {
            return _bundles.FindIndex(b => EqualityComparer<TBundleId>.Default.Equals(b.Id, id));
        }
    }
}
