/*
 * Lays out dish view models in a two-column table, filling it column by column. With an odd count,
 * the last row holds only the final item, in the right column.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal class ChefMainMenuTableDataModel : WrappedListModel<ChefMenuDishViewModel>
    {
        private const int Columns = 2;
        private readonly bool _isOddCount;

        public readonly IList<ChefMenuDishViewModel> Items;
        
        public ChefMainMenuTableDataModel(IList<ChefMenuDishViewModel> dataList) : base(dataList, Columns)
        {
            Items = dataList;
            RowsCount = (int) System.Math.Ceiling(Items.Count / (double) Columns);
            _isOddCount = Items.Count % 2 > 0;
        }

        public override int RowsCount { get; }

        public override int ColumnsCount => Columns;

        public override object Data(Index index) {
            // Odd count, for example 5 items: RowsCount is 3. Cell (row 2, column 0) is empty and
            // (row 2, column 1) returns item 4.
            if (_isOddCount && index.Row == RowsCount - 1)
            {
                if (index.Column != 1)
                {
                    return null;
                }

                return Items[Items.Count - 1];
            }

            var position = GetPositionInArray(index);
            if (position >= Items.Count)
            {
                return null;
            }

            return Items[position];
        }

        private int GetPositionInArray(Index index)
        {
            if (_isOddCount)
            {
                // With an odd count, the first count − 1 items fill RowsCount − 1 rows. For 5
                // items, column 1 row 1 maps to 1 × 2 + 1 = 3.
                return index.Column * (RowsCount - 1) + index.Row;
            }

            // Even count, for example 6 items in 3 rows: column 1 row 1 maps to 1 × 3 + 1 = 4.
            return index.Column * RowsCount + index.Row;
        }
    }
}
