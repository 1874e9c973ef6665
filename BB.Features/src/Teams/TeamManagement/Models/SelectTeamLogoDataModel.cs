/*
 * Lays out logo view models as a paged grid table and lets each logo notify one observer of its
 * selection. Items fill the table column by column, so pages of ColumnsPerPage columns sit side by
 * side and cells past the last item read as null.
 */
using System;
using System.Collections.Generic;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Teams.TeamManagement.Models
{
    public class SelectTeamLogoDataModel : AbstractTableModel
    {
        private readonly SelectTeamLogoViewModel[] _items;

        /// <summary>
        /// rowsCount and columnsPerPage must both be positive, or the division by itemsPerPage
        /// throws.
        /// </summary>
        public SelectTeamLogoDataModel(int columnsPerPage, int rowsCount, SelectTeamLogoViewModel[] items)
        {
            ColumnsPerPage = columnsPerPage;
            var itemsPerPage = rowsCount * columnsPerPage;
            // For example, 23 items with 3 rows and 4 columns give 12 per page, 1 full page and 11
            // / 3 rounded up = 4 extra columns, so ColumnsCount is 8.
            var pagesCount = items.Length / itemsPerPage;
            // Rounding up keeps a partly filled last column. In the example, items 21 and 22
            // get the last column.
            var lastPageColumnsCount = (items.Length % itemsPerPage + rowsCount - 1) / rowsCount;
            _items = items;
            RowsCount = rowsCount;
            ColumnsCount = columnsPerPage * pagesCount + lastPageColumnsCount;
        }

        public IReadOnlyList<SelectTeamLogoViewModel> Items => _items;
        public override int RowsCount { get; }
        public override int ColumnsCount { get; }
        public int ColumnsPerPage { get; }

        public override object Data(Index index)
        {
            // Items are stored column by column: with 3 rows, row 1 of column 2 maps to 1 + 2 * 3
            // = 7.
            var dataIndex = index.Row + index.Column * RowsCount;
            // Empty cells of a partly filled last column return null.
            if (dataIndex >= _items.Length) return null;
            return _items[dataIndex];
        }
    }

    public class SelectTeamLogoViewModel
    {
        private IObserver _observer;
        private bool _selected;

        public string LogoId;

        public bool Selected
        {
            get => _selected;
            set
            {
                // The observer hears the new value before it is stored, so reading Selected inside
                // the callback still gives the old one.
                if (_selected != value)
                {
                    _observer?.OnSelectedChanged(value);
                    _selected = value;
                }
            }
        }

        public IObserver Observer
        {
            get => _observer;
            set
            {
                // A new observer gets the current state at once, while null just detaches without
                // a callback.
                if (value != null)
                {
                    value.OnSelectedChanged(Selected);
                    value.OnModelChanged(LogoId);
                }

                _observer = value;
            }
        }

        public void RaiseClicked()
        {
            Clicked.Invoke(this);
        }

        /// <summary>
        /// Starts with a no-op handler so RaiseClicked works with no subscribers.
        /// </summary>
        public event Action<SelectTeamLogoViewModel> Clicked = model => { };

        public interface IObserver
        {
            void OnSelectedChanged(bool selected);
            void OnModelChanged(string logoId);
        }
    }
}
