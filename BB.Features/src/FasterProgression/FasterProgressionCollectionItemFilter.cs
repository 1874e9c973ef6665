/*
 * Collection item filter driven by FasterProgressionModel: an item passes unless its city has a
 * faster-progression collection listing the item's id. Example: if city 4 lists items 10 and 11,
 * item 11 of city 4 is rejected and item 12 is kept.
 */
using System.Linq;
using BB.Features.CollectionItems;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.FasterProgression.Model;

namespace BB.Features.FasterProgression
{
  internal class FasterProgressionCollectionItemFilter : ICollectionItemFilter
  {
    private readonly FasterProgressionModel _model;
    
    public FasterProgressionCollectionItemFilter(FasterProgressionModel model) => _model = model;

    public bool Filter(CollectionItemDto item)
    {
      // Only the first collection found for the city is consulted.
      var collection = _model.Collections.FirstOrDefault(c => c.CityId == item.city_id);
      return collection == null || collection.CollectionItems.All(i => i != item.id);
    }
    
  }
}
