using System.Collections.Generic;
using BB.Features.Chef.Popup.Main.Menu.Main;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu
{
    /// <summary>
    /// Table for the chef menu that recentres the last visible cell when the dish count is odd.
    /// </summary>
    class ChefMenuTableNode : TableNode
    {        
        /// <summary>
        /// This node represents a table that because of the layout display two rows.
        /// Each row splitted to two cells near each other. The left one displays a dish at index 'X' and the right at 'X + CellsCount / 2'
        /// If we don't have enough dishes to display both of cells we seeing the right cell slide towards the left one.
        /// This animation looks strange, that is why this flag has been introduced and indicates wheter we should animating the left cell to the
        /// right to make space for both cells.
        /// </summary>
        bool _shouldShiftLastVisibleCell;

        public ChefMenuTableNode(Game game, IDataViewBinding binding = null, int capacity = 0) : base(game, binding, capacity) { }

        //The animation of the position of the last cell should be in the center of the last dish.
        public override List<VisualIndex> VisibleIndexes()
        {
            var indexes = base.VisibleIndexes();

            if (_shouldShiftLastVisibleCell)
            {
                var indexTo = indexes.Count - 1;
                var lastIndex = indexes[indexTo];

                // Moves the last cell left by half its width, e.g. a 200-wide cell at X 400 ends
                // at X 300.
                lastIndex.VisualRect.X -= lastIndex.VisualRect.Width / 2;

                indexes[indexTo] = lastIndex;
            }

            return indexes;
        }

        protected override void OnModelChanged()
        {
            // Recomputed before the base rebuilds its layout so VisibleIndexes sees the new value;
            // any other model type turns the shift off.
            _shouldShiftLastVisibleCell = DataModel is ChefMainMenuTableDataModel tableDataModel && tableDataModel.Items.Count % 2 > 0;
            base.OnModelChanged();
        }
    }
}
