/*
 * Boost store with add, list and clear operations, plus a Remove that returns a bool.
 */
using BB.Features.Boosts.Models;
using System.Collections.Generic;

namespace BB.Features.Boosts
{
    public interface IBoostsRepository
    {
        void Add(BoostModel boost);

        IEnumerable<BoostModel> List();

        bool Remove(BoostModel boost);

        void Clear();
    }
}
