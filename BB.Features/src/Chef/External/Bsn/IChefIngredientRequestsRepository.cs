/*
 * Update takes a sequence of request ids, Contains tests a single id, and RepositoryUpdated is
 * raised to signal changes.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Chef.External.Bsn
{
    public interface IChefIngredientRequestsRepository
    {
        event Action RepositoryUpdated;
        void Update(IEnumerable<string> requestIds);
        bool Contains(string id);
    }
}
