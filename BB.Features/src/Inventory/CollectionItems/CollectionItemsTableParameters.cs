/*
 * Holds the grid layout for a collection items table: row and column counts, cell size, and the
 * table size that follows from them. The two factories divide a given area into cells in different
 * ways.
 */
using System;

namespace BB.Features.Inventory.CollectionItems
{
    public sealed class CollectionItemsTableParameters
    {
        public readonly int RowsCount;
        public readonly int ColumnsCount;
        public readonly int ItemWidth;
        public readonly int ItemHeight;
        public readonly int TableWidth;
        public readonly int TableHeight;

        public static CollectionItemsTableParameters FromTableSize(int rowsCount, int columnsCount, int tableWidth, int tableHeight)
        {
            // Cells can be non-square. Example: an 800x500 area with 4 columns and 3 rows gives
            // 200x166 cells, with remainders dropped by integer division. Zero rows or columns
            // throw on division.
            var itemWidth = tableWidth / columnsCount;
            var itemHeight = tableHeight / rowsCount;

            return new CollectionItemsTableParameters(rowsCount, columnsCount, itemWidth, itemHeight);
        }

        public static CollectionItemsTableParameters FromMinItemSize(int rowsCount, int columnsCount, int tableWidth, int tableHeight)
        {
            // Takes the smaller side, so cells are square: the same 800x500 input gives 166x166
            // cells.
            int itemWidth = tableWidth / columnsCount;
            int itemHeight = tableHeight / rowsCount;
            int itemSize = Math.Min(itemWidth, itemHeight);

            return new CollectionItemsTableParameters(rowsCount, columnsCount, itemSize, itemSize);
        }

        public CollectionItemsTableParameters(int rowsCount, int columnsCount, int itemWidth, int itemHeight)
        {
            RowsCount = rowsCount;

            ColumnsCount = columnsCount;
            ItemWidth = itemWidth;
            ItemHeight = itemHeight;

            // The table size is recomputed from the cells, so it can be smaller than the area
            // given: 166 * 3 = 498, not 500.
            TableWidth = ItemWidth * ColumnsCount;
            TableHeight = ItemHeight * RowsCount;
        }
    }
}
