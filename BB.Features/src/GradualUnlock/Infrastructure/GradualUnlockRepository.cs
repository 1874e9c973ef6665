/*
 * Keeps the gradual-unlock models in memory, keyed by feature, with typed lookups that filter or
 * cast to a model subtype, plus a separate set of visited features. The one dictionary is used by
 * the collector, commands, facades and item lockers. A model fetched in one place is therefore the
 * same instance whose state the others read and change.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
    internal class GradualUnlockRepository : IGradualUnlockRepository
    {
        private readonly Dictionary<GradualUnlockFeature, GradualUnlockModel> _dictionary;
        private readonly HashSet<GradualUnlockFeature> _visited = new HashSet<GradualUnlockFeature>();

        public GradualUnlockRepository()
        {
            _dictionary = new Dictionary<GradualUnlockFeature, GradualUnlockModel>();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each feature can be added only once.
        /// </summary>
        public void Add<TModel>(GradualUnlockFeature key, TModel value) where TModel : GradualUnlockModel => _dictionary.Add(key, value);

        public bool Contains(GradualUnlockFeature key) => _dictionary.ContainsKey(key);

        public GradualUnlockModel Get(GradualUnlockFeature key) => _dictionary[key];

        /// <summary>
        /// Throws when the key is absent, and the cast throws when the stored model is not a
        /// TModel. The generic TryGet returns false in both cases instead.
        /// </summary>
        public TModel Get<TModel>(GradualUnlockFeature key) where TModel : GradualUnlockModel => (TModel)_dictionary[key];

        public bool TryGet(GradualUnlockFeature key, out GradualUnlockModel value) => _dictionary.TryGetValue(key, out value);

        public bool TryGet<TModel>(GradualUnlockFeature key, out TModel value) where TModel : GradualUnlockModel
        {
            if (_dictionary.TryGetValue(key, out var rawModel) && rawModel is TModel model)
            {
                value = model;
                return true;
            }

            value = null;
            return false;
        }

        public IEnumerable<GradualUnlockModel> List() => _dictionary.Values;

        /// <summary>
        /// HashSet ignores repeated calls for the same feature.
        /// </summary>
        public void SetVisited(GradualUnlockFeature key) => _visited.Add(key);

        /// <summary>
        /// Filtering with is before Cast skips models of other subtypes instead of throwing. The
        /// query is lazy and reads the dictionary again on each enumeration.
        /// </summary>
        public IEnumerable<TModel> List<TModel>() where TModel : GradualUnlockModel => _dictionary.Values.Where(m => m is TModel).Cast<TModel>();
    }
}
