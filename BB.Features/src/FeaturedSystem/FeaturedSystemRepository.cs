/*
 * Keeps feature models in memory, keyed first by Id and then by Uid, with every access to that map
 * made under a lock on it. Add and Update both overwrite the entry for the model's Id and Uid.
 * Lookups and expiry without a Uid use Uid 0. A successful expiry raises FeatureExpired with the
 * feature id.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Events;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
    public class FeaturedSystemRepository :
        IFeaturedSystemRepository
    {
        private readonly FeaturedSystemEventAggregator _eventAggregator;
        private readonly Dictionary<ulong, Dictionary<ulong, FeatureModel>> _features
            = new Dictionary<ulong, Dictionary<ulong, FeatureModel>>();

        public FeaturedSystemRepository(FeaturedSystemEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void Add(FeatureModel feature)
        {
            Update(feature);
        }
        
        public void Update(FeatureModel feature)
        {
            lock (_features)
            {
                if (!_features.TryGetValue(feature.Id, out var dictionary))
                {
                    dictionary = new Dictionary<ulong, FeatureModel>();
                    _features[feature.Id] = dictionary;
                }

                // A second model with the same Id and Uid replaces the first, while different Uids
                // under one Id are kept side by side.
                dictionary[feature.Uid] = feature;
            }
        }

        public IEnumerable<FeatureModel> List()
        {
            lock (_features)
            {
                // Copies into an array while holding the lock, so callers enumerate a snapshot
                // without the lock and are unaffected by later changes to the map.
                return _features.SelectMany(x => x.Value.Values)
                    .ToArray();
            }
        }

        public bool TryGet(ulong featureId, out FeatureModel feature)
        {
            return TryGet(featureId, 0, out feature);
        }

        public bool TryGet(ulong featureId, ulong featureUid, out FeatureModel feature)
        {
            lock (_features)
            {
                if (_features.TryGetValue(featureId, out var dictionary))
                {
                    return dictionary.TryGetValue(featureUid, out feature);
                }
            }

            feature = null;
            return false;
        }

        public bool Expire(ulong featureId, ulong featureUid)
        {
            bool success;

            lock (_features)
            {
                success = ExpireInternal(featureId, featureUid);
            }

            // The event is raised after the lock is released, and only when an entry was actually
            // removed.
            if (success)
            {
                _eventAggregator.FeatureExpired.Raise(featureId);
            }

            return success;
        }

        public bool Expire(FeatureModel feature)
        {
            return Expire(feature.Id, feature.Uid);
        }

        /// <summary>
        /// Expires the feature stored under the id alone (uid 0), the one TryGet(featureId) finds.
        /// </summary>
        public bool Expire(ulong featureId)
        {
            return Expire(featureId, 0);
        }

        private bool ExpireInternal(ulong featureId, ulong featureUid)
        {
            // An inner dictionary stays in the map even after its last entry is removed.
            return _features.TryGetValue(featureId, out var dictionary) && dictionary.Remove(featureUid);
        }
    }
}
