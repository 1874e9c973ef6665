/*
 * In-memory store of one model per city id, backed by a dictionary. It is shared between the
 * collectors that write it and the facade or modifier that read it.
 */
using System.Collections.Generic;

namespace BB.Features.FasterProgression.Infrastructure
{
    internal class FasterProgressionRepository<TModel> : IFasterProgressionRepository<TModel>
    {
        private readonly Dictionary<int, TModel> _dictionary;

        public FasterProgressionRepository()
        {
            _dictionary = new Dictionary<int, TModel>();
        }

        public void Add(int cityId, TModel value)
        {
            // Dictionary.Add throws ArgumentException when the city id is already present, so
            // entries are never silently replaced.
            _dictionary.Add(cityId, value);
        }

        public bool TryGet(int cityId, out TModel value)
        {
            return _dictionary.TryGetValue(cityId, out value);
        }

        public IEnumerable<TModel> GetAll()
        {
            // Returns the dictionary's live Values view, not a snapshot, so adding entries while a
            // caller is enumerating it makes that enumeration throw.
            return _dictionary.Values;
        }
    }
}
