/*
 * Table model that exposes the tile view models as a single row with one column per tile. Data
 * pairs the view model at a column with the prebuilt view stored under its Id. It returns null for
 * an out-of-range column or when no view exists for that Id. Dispose detaches each view with
 * KeepAlive, disposes it, and clears the dictionary supplied by the caller.
 */
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Utils;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Store.MainPopup.Views.TileTable
{
    internal class TilesTableModel : AbstractTableModel, IDisposable
    {
        /// <summary>
        /// Keyed by TileViewModel.Id. The caller passes this dictionary in, and Dispose clears it.
        /// </summary>
        private readonly IDictionary<int, ITileView> _views;
        private readonly IList<TileViewModel> _tileViewModels;

        public TilesTableModel(IList<TileViewModel> tileViewModels, IDictionary<int, ITileView> views)
        {
            _views = views;
            _tileViewModels = tileViewModels;
        }

        public override int RowsCount => 1;

        public override int ColumnsCount => _tileViewModels.Count;

        public int RowHeight
        {
            get
            {
                if (_views.IsNullOrEmpty())
                {
                    return 0;
                }

                // Uses the height of whichever view the dictionary enumerates first. The result is
                // 0 when there are no views.
                return _views.First().Value.Size.Height;
            }
        }

        public override object Data(Index index)
        {
            var columnIndex = index.Column;

            if (columnIndex < 0 || columnIndex >= ColumnsCount)
            {
                return null;
            }

            var tileViewModel = _tileViewModels[columnIndex];

            return _views.TryGetValue(tileViewModel.Id, out var view)
                ? new ItemViewData<ViewModelBase, ITileView>(tileViewModel, view)
                : null;
        }

        public bool TryFindIndex(Func<ViewModelBase, bool> predicate, out Index index)
        {
            for (int i = 0; i < ColumnsCount; i++)
            {
                var tileViewModel = _tileViewModels[i];
                if (predicate(tileViewModel))
                {
                    // The row is always 0 because the table has a single row. The column is the
                    // position of the first matching view model.
                    index = new Index(0, i);
                    return true;
                }
            }   
            
            // When nothing matches, the index is left as the default Index.
            index = default;
            return false;
        }

        public void Dispose()
        {
            foreach (var view in _views.Values)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent(ComponentRemoveMode.KeepAlive);
                }

                view.Dispose();
            }

            _views.Clear();
        }

        protected override bool DoRemoveColumns(int startColumn, int count)
        {
            // Every column in the range is removed.
            for (int i = 0; i < count; i++)
            {
                // Each removal shifts later items down, so removing at startColumn repeatedly
                // takes consecutive items. For example, startColumn 2 with count 3 removes the
                // original items 2, 3 and 4. Their views stay in the view dictionary.
                _tileViewModels.RemoveAt(startColumn);
            }
            return true;
        }
    }
}
