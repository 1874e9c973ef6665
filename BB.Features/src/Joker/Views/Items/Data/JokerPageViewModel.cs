/*
 * Lays out one page's item models as a row-major table, mapping each cell to an item or to null
 * when the page has fewer items than cells.
 */
using Monosyne.MVC;

namespace BB.Features.Joker.Views.Items.Data
{
    internal class JokerPageViewModel : AbstractTableModel
    {
        public readonly int Id;
        public readonly string Label;
        public readonly JokerItemViewModel[] ItemModels;
        

        public JokerPageViewModel(int rowsCount, int columnsCount, int id, string label, JokerItemViewModel[] items)
        {
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
            Id = id;
            Label = label ?? string.Empty;
            ItemModels = items;
        }

        public override int RowsCount { get; }
        public override int ColumnsCount { get; }

        public override object Data(Index index)
        {
            // Row-major: with 4 columns, row 1 column 2 gives index 1*4+2 = 6, and cells past the
            // last item return null.
            var itemIndex = index.Row * ColumnsCount + index.Column;
            if (itemIndex >= ItemModels.Length)
            {
                return null;
            }

            return ItemModels[itemIndex];
        }
    }
}
