/*
 * Table model for an avatar picker grid that is split into pages placed side by side, with items
 * laid out column by column.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.Features.EditProfile.Avatar.Models
{
    public class SelectAvatarDataModel : AbstractTableModel
    {
        private readonly SelectAvatarViewModel[] _items;
        private readonly SelectAvatarViewModel _blank = new SelectAvatarViewModel();


        /// <summary>
        /// The column count is rounded up to whole pages: with 2 rows, 3 columns per page and 7
        /// items, 6 items fit per page, giving 2 pages and 6 columns. A row or column count of 0
        /// makes itemsPerPage 0, and the division throws.
        /// </summary>
        public SelectAvatarDataModel(int columnsPerPage, int rowsCount, params SelectAvatarViewModel[] items)
        {
            ColumnsPerPage = columnsPerPage;
            var itemsPerPage = rowsCount * columnsPerPage;
            var pagesCount = items.Length / itemsPerPage;
            if (items.Length % itemsPerPage > 0)
                pagesCount++;

            _items = items;
            RowsCount = rowsCount;
            ColumnsCount = columnsPerPage * pagesCount;
        }


        public IReadOnlyList<SelectAvatarViewModel> Items => _items;


        public override int RowsCount { get; }


        public override int ColumnsCount { get; }


        public int ColumnsPerPage { get; }


        public override object Data(Index index)
        {
            // Column-major index: with 2 rows, row 1 of column 3 gives 7; any index past the item
            // count returns the shared blank model.
            var ind = index.Row + index.Column * RowsCount;

            if (ind >= _items.Length)
                return _blank;

            return _items[ind];
        }
    }
}
