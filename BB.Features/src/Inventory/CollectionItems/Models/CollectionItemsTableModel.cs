/*
 * Table of collection item view models whose cells are stored in row-major order.
 */
using BB.Features.Infra;
using Monosyne.MVC;

namespace BB.Features.Inventory.CollectionItems.Models
{
    public class CollectionItemsTableModel : TableModel<CollectionItemViewModel>
    {
        public CollectionItemsTableModel(int rowsCount, int columnsCount, CollectionItemViewModel[] viewModels)
            : base(rowsCount, columnsCount, viewModels)
        {
        }

        protected override int GetLinearIndex(Index index)
        {
            // With 4 columns, row 2 and column 1 map to 4 * 2 + 1 = 9.
            return ColumnsCount * index.Row + index.Column;
        }
    }
}
