/*
 * Table of collection item view models that maps cells to items column by column.
 */
using System;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Infra;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Inventory.CollectionItems.Description.Models
{
    public class CollectionItemsDescriptionTableModel : TableModel<CollectionItemViewModel>
    {
        public CollectionItemsDescriptionTableModel(int rowsCount, int columsCount, CollectionItemViewModel[] viewModels) :
            base(rowsCount, columsCount, viewModels)
        {
        }

        /// <summary>
        /// Column-major and wrapping past the end. With 3 rows, column 2 and row 1 give 3*2+1 = 7,
        /// and with 6 items, 7 % 6 = 1.
        /// </summary>
        protected override int GetLinearIndex(Index index)
        {
            return (RowsCount * index.Column + index.Row) % Items.Length;
        }
    }
}
