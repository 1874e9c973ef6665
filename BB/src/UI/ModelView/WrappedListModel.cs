/*
 * Presents a flat list as a grid with a fixed number of items per row, filled left to right; cell
 * (row, column) maps to row times items per row plus column, so with 3 per row cell (2,1) is item
 * 7. Update swaps the list, DoRemoveRows deletes whole grid rows from it, and enumeration walks
 * the list itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.UI.ModelView
{
    public class WrappedListModel<T> : AbstractTableModel, IEnumerable<T>
    {
        private readonly int _itemsPerRow;
        private IList<T> _dataList;

        public WrappedListModel(IList<T> dataList, int itemsPerRow)
        {
            _dataList = dataList;
            _itemsPerRow = itemsPerRow;
        }

        public override int RowsCount
        {
            get
            {
                var wholeRows = _dataList.Count / _itemsPerRow;
                // Rounds up: 7 items at 3 per row give 2 whole rows plus a partial one, so 3; an
                // itemsPerRow of zero throws DivideByZeroException.
                return wholeRows + (_dataList.Count % _itemsPerRow > 0 ? 1 : 0);
            }
        }

        public override int ColumnsCount => _itemsPerRow;

        public IEnumerator<T> GetEnumerator() => _dataList.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override Type TypeRole(Index index)
        {
            var linearIndex = GetLinearIndex(index);
            if (linearIndex >= _dataList.Count)
                return null;
            var data = _dataList[linearIndex];
            return data?.GetType();
        }

        public override object Data(Index index)
        {
            if (index.Column < 0 || index.Column >= ColumnsCount)
                throw new System.InvalidOperationException("Invalid column requested");

            var linearIndex = GetLinearIndex(index);
            // Only cells up to one row past the end give null; with 7 items at 3 per row, (2,1)
            // and (2,2) map to 7 and 8 and give null.
            return linearIndex >= _dataList.Count && linearIndex < _dataList.Count + _itemsPerRow ? null : _dataList[GetLinearIndex(index)];
        }

        public void Invalidate(Index index)
        {
            OnDataChanged(index, index, 0);
        }

        public void Invalidate(T item)
        {
            // An item not in the list leaves itemIndex at 0, so the first cell is invalidated;
            // with duplicates only the first is.
            var itemIndex = 0;
            for (var i = 0; i < _dataList.Count; i++)
            {
                var currentItem = _dataList[i];
                if (EqualityComparer<T>.Default.Equals(item, currentItem))
                {
                    itemIndex = i;
                    break;
                }
            }

            var modelIndex = this.Index(itemIndex / ColumnsCount, itemIndex % ColumnsCount);
            OnDataChanged(modelIndex, modelIndex, 0);
        }

        public void Update(IList<T> data)
        {
            _dataList = data;
            base.Invalidate(0);
        }

        protected override bool DoRemoveRows(int row, int count)
        {
            var start = row * _itemsPerRow;
            // The Count check stops early: removing 2 rows from row 2 of a 7-item list at 3 per
            // row removes only item 6.
            for (var i = 0; i < count * _itemsPerRow && start < _dataList.Count; i++)
            {
                // Removes every item in count grid rows, starting at the given grid row. The last
                // row may hold fewer items than a full row.
                _dataList.RemoveAt(start);
            }
        
            return true;
        }

        private int GetLinearIndex(Index index)
        {
            return index.Row * _itemsPerRow + index.Column;
        }
    }
}
