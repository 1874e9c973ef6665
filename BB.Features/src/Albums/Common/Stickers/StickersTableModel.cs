/*
 * Exposes a flat sticker array as a grid table for the table view. The row and column counts are
 * fixed at construction, while UpdateItems can swap in a new array.
 */
using BB.Features.Albums.Common.Models;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Stickers
{
    internal class StickersTableModel : AbstractTableModel
    {
        private StickerViewModelBase[] _items;

        public StickersTableModel(StickerViewModelBase[] items, int rowsCount, int columnsCount)
        {
            _items = items;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public override int RowsCount { get; }
        public override int ColumnsCount { get; }

        public override object Data(Index index)
        {
            return GetStickerInternal(index);
        }

        public void UpdateItems(StickerViewModelBase[] items)
        {
            _items = items;
        }

        public StickerViewModelBase GetSticker(Index index)
        {
            return GetStickerInternal(index);
        }

        private StickerViewModelBase GetStickerInternal(Index index)
        {
            // Uses a row-major lookup: with 4 columns, row 2 column 1 reads index 4*2+1=9. Any
            // array passed to UpdateItems must still cover RowsCount times ColumnsCount entries.
            return _items[ColumnsCount * index.Row + index.Column];
        }
    }
}
