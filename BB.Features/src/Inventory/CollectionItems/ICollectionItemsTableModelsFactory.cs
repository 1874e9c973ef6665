/*
 * Declares building a collection items table model from table parameters and the item view models
 * it lists.
 */
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common;
using BB.Features.Inventory.CollectionItems.Models;
using Monosyne.MVC;

namespace BB.Features.Inventory.CollectionItems
{
	public interface ICollectionItemsTableModelsFactory
	{
		public CollectionItemsTableModel Create(CollectionItemsTableParameters tableParameters, CollectionItemViewModel[] viewModels);
	}
}
