/*
 * Maps a scrolling grid's cells to sticker items laid out page by page, each page filled row by
 * row, with the page sequence repeated 2000 times across the columns and wrapped back to the start
 * by modulo.
 */
using System;
using BB.Features.Albums.Common.Models;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Albums.Common.Layout.Crafting {
  internal class SelectStickerTableModel : AbstractTableModel {
    private const Int32 ColumnsMultiplier = 2000;

    private readonly SelectStickerViewModel[] _items;
    private readonly Int32 _columnsPerPage;
    private readonly Int32 _itemsPerPage;
    private readonly Int32 _totalItemsPerColumnsCount;

    public SelectStickerTableModel(SelectStickerViewModel[] items, Int32 rowsPerPage, Int32 columnsPerPage) {
      _items = items;
      _columnsPerPage = columnsPerPage;
      _itemsPerPage = rowsPerPage * columnsPerPage;

      // With 10 items, 2 rows and 3 columns per page: 6 items per page, columnsPagesCount =
      // ceil(10/6)*3 = 6 columns, 12 slots, 12000 columns in total.
      var columnsPagesCount = (Int32) Math.Ceiling(items.Length / (Single) _itemsPerPage) * columnsPerPage;
      _totalItemsPerColumnsCount = columnsPagesCount * rowsPerPage;

      ColumnsCount = columnsPagesCount * ColumnsMultiplier;
      RowsCount = rowsPerPage;

      MidPage = ColumnsCount / columnsPerPage / 2;
    }

    public override Int32 RowsCount { get; }

    public override Int32 ColumnsCount { get; }

    public Int32 MidPage { get; }

    public override Object Data(Index index) {
      var page = index.Column / _columnsPerPage;
      var offset = page * _itemsPerPage;

      var inPageMappedIndex = _columnsPerPage * index.Row + index.Column % _columnsPerPage;
      // In the same example, column 7, row 0 gives page 2, offset 12 and in-page index 1, and 13
      // wraps to item 1; slots at or past the item count return null.
      var actualIndex = (offset + inPageMappedIndex) % _totalItemsPerColumnsCount;

      if (actualIndex < _items.Length) {
        return _items[actualIndex];
      }

      return null;
    }
  }
}
