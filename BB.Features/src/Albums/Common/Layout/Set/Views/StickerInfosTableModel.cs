/*
 * Table model that maps a grid cell to a sticker view model in row-major order.
 */
using BB.Features.Albums.Common.Models;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Layout.Set.Views
{
    internal class StickerInfosTableModel : AbstractTableModel
    {
        private readonly StickerViewModel[] _items;

        public StickerInfosTableModel(StickerViewModel[] items, int rowsCount, int columnsCount)
        {
            _items = items;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public override int RowsCount { get; }
        public override int ColumnsCount { get; }

        /// <summary>
        /// The index wraps, so cells past the end repeat items. For example, with 3 columns and 4
        /// items, row 1 column 2 gives (3*1+2)%4 = 1. An empty array throws DivideByZeroException.
        /// </summary>
        public override object Data(Index index) => _items[(ColumnsCount * index.Row + index.Column) % _items.Length];
    }
}
