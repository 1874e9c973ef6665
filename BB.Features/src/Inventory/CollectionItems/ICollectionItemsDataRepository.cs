/*
 * Declares lookups of collection item view models, by city and tier or by city and given items,
 * and of one item's info by its id.
 */
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;

namespace BB.Features.Inventory.CollectionItems
{
	public interface ICollectionItemsDataRepository
	{
		public CollectionItemViewModel[] GetViewModels(int cityId, int tierNumber);
		public CollectionItemViewModel[] GetCollectionItemModels(int cityId, CollectionItem[] collectionItems);
		public CollectionItemInfo GetCollectionItemInfo(int collectionItemId);
	}
}
