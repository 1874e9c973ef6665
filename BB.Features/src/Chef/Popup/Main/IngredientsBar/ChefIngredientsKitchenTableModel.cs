/*
 * Holds the kitchen ingredients in a table model of one row, where each view model fills one
 * column.
 */
using System.Linq;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal class ChefIngredientsKitchenTableModel : AbstractTableModel
    {
        private readonly ChefIngredientKitchenViewModel[] _items;

        public ChefIngredientsKitchenTableModel(ChefIngredientKitchenViewModel[] items)
        {
            _items = items;
        }

        public override object Data(Index index)
        {
            // Only the column is used; the row is always the single row.
            return _items[index.Column];
        }

        public override int RowsCount => 1;

        public override int ColumnsCount => _items.Length;

        /// <summary>
        /// True when at least one item is locked; an empty array gives false.
        /// </summary>
        public bool IsLocked => _items.Any(i => i.IsLocked);
    }
}
