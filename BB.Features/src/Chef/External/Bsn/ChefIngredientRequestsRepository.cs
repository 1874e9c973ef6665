/*
 * Keeps the current set of ingredient request ids. Update replaces the whole set and then raises
 * RepositoryUpdated.
 */
using System;
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Chef.External.Bsn
{
  internal class ChefIngredientRequestsRepository : IChefIngredientRequestsRepository
  {
    public event Action RepositoryUpdated = () => { };

    private HashSet<string> _requestIds = new HashSet<string>();

    public void Update(IEnumerable<string> requestIds)
    {
      // Duplicate ids collapse into one entry.
      _requestIds = requestIds.ToHashSet();
      RepositoryUpdated();
    }

    public bool Contains(string id)
    {
      return _requestIds.Contains(id);
    }
  }
}
