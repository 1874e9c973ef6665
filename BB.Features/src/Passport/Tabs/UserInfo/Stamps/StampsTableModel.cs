/*
 * Exposes a flat array of stamp view models as a grid with fixed row and column counts, reading
 * cells in row-major order.
 */
using BB.Features.Passport.Common;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps
{
    internal class StampsTableModel : AbstractTableModel
    {
        private readonly StampViewModel[] _items;

        public StampsTableModel(StampViewModel[] items, int rowsCount, int columnsCount)
        {
            _items = items;

            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public override int RowsCount { get; }

        public override int ColumnsCount { get; }



        public override object Data(Index index)
        {
            var i = GetLinearIndex(index);
            // Cells past the last item return null; e.g. with 3 columns and 7 items, row 2 column
            // 1 gives index 7 and is empty.
            if (i >= _items.Length)
                return null;

            return _items[i];
        }



        private int GetLinearIndex(Index index)
        {
            return ColumnsCount * index.Row + index.Column;
        }
    }
}
