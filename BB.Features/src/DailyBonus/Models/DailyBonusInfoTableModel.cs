/*
 * Presents daily-bonus info view models as a two-column table for the Monosyne MVC table model.
 * The constructor splits items by ColumnType; Data maps the column index onto that enum and
 * returns the row's item, or null where that column is shorter.
 */
namespace BB.Features.DailyBonus.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Monosyne.MVC;
    using Index = Monosyne.MVC.Index;

    public class DailyBonusInfoTableModel : AbstractTableModel
    {
        private readonly IReadOnlyList<DailyBonusInfoViewModel> _coinsColumnItems;
        private readonly IReadOnlyList<DailyBonusInfoViewModel> _creditsColumnItems;

        public DailyBonusInfoTableModel(IReadOnlyList<DailyBonusInfoViewModel> items)
        {
            // ToArray snapshots the filtered items, so later changes to the source list do not
            // reach the table; items of any other column type are dropped.
            _coinsColumnItems =
                items.Where(i => i.ColumnType == DailyBonusInfoColumnType.Coins).ToArray();
            _creditsColumnItems =
                items.Where(i => i.ColumnType == DailyBonusInfoColumnType.Credits).ToArray();
        }

        /// <summary>
        /// Rows follow the longer column; e.g. 3 coins items and 1 credits item give 3 rows, with
        /// credits rows 1 and 2 empty.
        /// </summary>
        public override int RowsCount =>
            Math.Max(_coinsColumnItems.Count, _creditsColumnItems.Count);

        public override int ColumnsCount => 2;

        public override object Data(Index index)
        {
            // The column number is cast straight to the enum, so column order must match the
            // numeric values of Coins and Credits.
            var columnType = (DailyBonusInfoColumnType)index.Column;
            switch (columnType)
            {
                case DailyBonusInfoColumnType.Credits:
                    return GetViewModelByIndex(_creditsColumnItems, index.Row);
                case DailyBonusInfoColumnType.Coins:
                    return GetViewModelByIndex(_coinsColumnItems, index.Row);
                default:
                    throw new InvalidOperationException(
                        "Attempting to get data from invalid column type");
            }
        }
        private static DailyBonusInfoViewModel GetViewModelByIndex(
            IReadOnlyList<DailyBonusInfoViewModel> viewModels,
            int index)
        {
            // Rows past the end of a column yield null, so callers must handle empty cells.
            if (index >= viewModels.Count)
            {
                return null;
            }
            return viewModels[index];
        }
    }
}
