/*
 * Fixed-size grid over a flat items array, plus a search helper. Cells map to array positions
 * through GetLinearIndex, which defaults to column-major order and can be overridden. Cells whose
 * position falls past the end of the array read as null rather than throwing, so the array may be
 * shorter than RowsCount times ColumnsCount.
 */
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;

namespace BB.Features.Infra
{
    public class TableModel<T> : AbstractTableModel where T : class
    {
        private readonly int _rowsCount;
        private readonly int _columnsCount;
        protected readonly T[] Items;

        public TableModel(int rowsCount, int columnsCount, T[] items)
        {
            _rowsCount = rowsCount;
            _columnsCount = columnsCount;
            Items = items;
        }

        public sealed override int RowsCount
        {
            get { return _rowsCount; }
        }

        public sealed override int ColumnsCount
        {
            get { return _columnsCount; }
        }

        public override object Data(Index index)
        {
            // Uses the same linear index as GetItem, so an override of GetLinearIndex keeps both
            // lookups consistent.
            if (GetLinearIndex(index) < Items.Length)
            {
                return DataInternal(index);
            }

            return null;
        }

        public T GetItem(Index index) 
        { 
            var linearIndex = GetLinearIndex(index);
            if (linearIndex >= Items.Length)
                return null;
            return Items[linearIndex];
        }
        
        /// <summary>
        /// Lets subclasses return something other than the item from Data, while GetItem stays the
        /// raw lookup.
        /// </summary>
        protected virtual object DataInternal(Index index) { return GetItem(index); }
        /// <summary>
        /// Example: with 3 rows, row 1, column 2 maps to 3*2+1 = 7.
        /// </summary>
        protected virtual int GetLinearIndex(Index index) { return RowsCount * index.Column + index.Row; }           
    }
    public static class TableModelExtensions
    {
        public static bool TryFindIndex<TModel>(this TableModel<TModel> tableModel, Func<TModel, bool> predicate,
            out Index index) where TModel : class
        {

            // When nothing matches, the default Index is returned through out, together with
            // false.
            index = new Index();
            // Visits i up to RowsCount in the outer loop and j up to ColumnsCount in the inner
            // loop, so the first match in that order wins whatever the model's fill order. Cells
            // whose Data is null or not a TModel are skipped, so the predicate never sees null.
            for (int i = 0; i < tableModel.RowsCount; i++)
            {
                for (int j = 0; j < tableModel.ColumnsCount; j++)
                {
                    var currentIndex = new Index(i, j);
                    var model = tableModel.Data(currentIndex) as TModel;
                    if (model != null && predicate(model))
                    {
                        index = currentIndex;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
