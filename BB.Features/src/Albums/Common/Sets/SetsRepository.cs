/*
 * Keeps set configurations in memory, keyed by SetId. Adding a set whose id is already stored
 * replaces the earlier entry instead of throwing.
 */
using System.Collections.Generic;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Sets
{
    internal class SetsRepository : ISetsRepository
    {
        private readonly Dictionary<int, SetConfigModel> _repository;

        public SetsRepository()
        {
            _repository = new Dictionary<int, SetConfigModel>();
        }

        public void Add(SetConfigModel set)
        {
            _repository[set.SetId] = set;
        }

        public IEnumerable<SetConfigModel> GetAll()
        {
            // Returns the dictionary's live value collection, not a copy. Calling Add or RemoveAll
            // while it is being enumerated makes the enumerator throw.
            return _repository.Values;
        }

        public bool TryGet(int id, out SetConfigModel set)
        {
            return _repository.TryGetValue(id, out set);
        }

        public void RemoveAll()
        {
            _repository.Clear();
        }
    }
}
