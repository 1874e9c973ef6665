/*
 * Table model whose mapping from a cell to a position in the flat items array is chosen at
 * construction, either from a TableFillType or as a custom function. That one function drives both
 * item lookup in the base TableModel and the value returned by OrderRole, so the two always agree.
 */
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;

namespace BB.Features.Infra
{
    public class SimpleTableModel<T> : TableModel<T> where T : class
    {
        private readonly Func<Index, TableModel<T>, int> _linearIndexFunc;
        public SimpleTableModel(int rowsCount, int columnsCount, T[] items, TableFillType fillType) :
            this(rowsCount, columnsCount, items, GetFillFunc(fillType)) { }
        public SimpleTableModel(int rowsCount, int columnsCount, T[] items, Func<Index, AbstractTableModel, int> linearIndexFunc)
            : base(rowsCount, columnsCount, items)
        {
            _linearIndexFunc = linearIndexFunc;
        }
        /// <summary>
        /// The number of items supplied, which may be fewer than RowsCount times ColumnsCount; the
        /// base class returns null for cells past the end.
        /// </summary>
        public int ItemsCount
        {
            get { return Items.Length; }
        }
        public override int OrderRole(Index index) { return GetLinearIndex(index); }
        /// <summary>
        /// Replaces the base class's column-major default. The function receives this model so it
        /// can read RowsCount and ColumnsCount.
        /// </summary>
        protected override int GetLinearIndex(Index index) { return _linearIndexFunc(index, this); }
        private static Func<Index, AbstractTableModel, int> GetFillFunc(TableFillType fillType)
        {
            switch (fillType)
            {
                case TableFillType.LeftToRightTopToBottom:
                    return GetLeftToRightTopToBottomLinearIndex;
                case TableFillType.TopToBottomLeftToRight:
                    return GetTopToBottomLeftToRightLinearIndex;
                // Any unlisted fill type falls back to row-major order.
                default:
                    return GetLeftToRightTopToBottomLinearIndex;
            }
        }
        // For example, for the following grid 4 x 4:
        // 0  1  2  3
        // 4  5  6  7
        // 8  9  10 11
        // 12 13 14 15
        // the left to right, top to bottom linear indexes are: ListIndex = ColumnsCount * RowIndex + ColumnIndex
        // the top to bottom, left to right linear indexes are: ListIndex = RowsCount * ColumnIndex + RowIndex
        private static int GetLeftToRightTopToBottomLinearIndex(Index index, AbstractTableModel table)
        {
            // Row-major example: in a grid of 3 rows and 4 columns, row 1, column 2 maps to 1*4+2
            // = 6.
            return index.Row * table.ColumnsCount + index.Column;
        }
        private static int GetTopToBottomLeftToRightLinearIndex(Index index, AbstractTableModel table)
        {
            // Column-major example: in the same 3-by-4 grid, row 1, column 2 maps to 2*3+1 = 7.
            return index.Column * table.RowsCount + index.Row;
        }
    }
}
