/*
 * Decides whether a collection item passes the filter by asking the facade; an item passes unless
 * its city has a stored collection that lists the item's id.
 */
using BB.Features.Communication.StaticData.Dto;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.CollectionItems;

namespace BB.Features.FasterProgression.Collections
{
    internal class FasterProgressionCollectionItemFilter : ICollectionItemFilter
    {
        private readonly IFasterProgressionFacade _facade;

        public FasterProgressionCollectionItemFilter(IFasterProgressionFacade facade)
        {
            _facade = facade;
        }

        public bool Filter(CollectionItemDto item)
        {
            return _facade.IsCollectionItemAvailable(item.city_id, item.id);
        }
    }
}
