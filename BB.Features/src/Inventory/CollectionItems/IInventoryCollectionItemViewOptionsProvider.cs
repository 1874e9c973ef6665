/*
 * Declares choosing collection item view options for an inventory mode and a city.
 */
using BB.Features.City;

namespace BB.Features.Inventory.CollectionItems
{
	public interface IInventoryCollectionItemViewOptionsProvider
	{
		public Views.CollectionItemViewOptions Get(InventoryMode inventoryMode, ICityFacade cityFacade);
	}
}
