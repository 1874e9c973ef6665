/*
 * Presents a flat list of card view models as a grid for the table. Items fill each row left to
 * right, and the row count is rounded up, so the last row can be partial. Cells past the last item
 * return null.
 */
using System;
using System.Collections.Generic;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common
{
    internal class RoundResultsExtendedDataModel : AbstractTableModel
    {
        private readonly List<RoundResultExtendedViewModel> _items;

        public RoundResultsExtendedDataModel(List<RoundResultExtendedViewModel> items, int columnsCount)
        {
            _items = items;
            ColumnsCount = columnsCount;
            RowsCount = CalculateRowsCount(_items.Count, columnsCount);
        }

        public override int RowsCount { get; }

        public override int ColumnsCount { get; }

        public int ItemsCount => _items.Count;

        public override object Data(Index index)
        {
            var currentIndex = GetLinearIndex(index);
            // Cells after the last item come back empty. With 7 items and 3 columns, row 2, column
            // 1 maps to index 7, which returns null.
            if (currentIndex >= _items.Count)
            {
                return null;
            }
            return _items[currentIndex];
        }

        private int GetLinearIndex(Index index)
        {
            // Row-major index. With 3 columns, row 1, column 2 maps to 3*1+2 = 5.
            return ColumnsCount * index.Row + index.Column;
        }

        private static int CalculateRowsCount(int totalCount, int columnsCount)
        {
            // Rounds up so a partial row still counts. With 7 items and 3 columns, ceil(2.33)
            // gives 3 rows.
            return (int)Math.Ceiling((double) totalCount / columnsCount);
        }
    }
}
