/*
 * The faster-progression collection item ids for one city; FasterProgressionCollectionItemFilter
 * rejects the items listed here.
 */
using System.Collections.Generic;

namespace BB.Features.FasterProgression.Model
{
  internal class FasterProgressionCollection
  {
    public readonly int CityId;
    public readonly IReadOnlyCollection<int> CollectionItems;
    
    public FasterProgressionCollection(int cityId, IReadOnlyCollection<int> collectionItems)
    {
      CityId = cityId;
      CollectionItems = collectionItems;
    }
  }
}
