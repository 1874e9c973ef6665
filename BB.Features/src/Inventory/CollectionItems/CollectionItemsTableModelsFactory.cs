/*
 * Builds a table model from the row and column counts of the table parameters plus the item view
 * models; item and table sizes are not passed on.
 */
using BB.Features.Inventory.CollectionItems.Models;

namespace BB.Features.Inventory.CollectionItems
{
    public class CollectionItemsTableModelsFactory : ICollectionItemsTableModelsFactory
    {
        public CollectionItemsTableModel Create(CollectionItemsTableParameters tableParameters, CollectionItemViewModel[] viewModels)
        {
            return new CollectionItemsTableModel(tableParameters.RowsCount, tableParameters.ColumnsCount, viewModels);
        }
    }
}
