/*
 * Lays the dishes out in a two-column grid, filled row by row.
 */
using System;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoPopupDishesTableModel : AbstractTableModel
	{
		private readonly ChefDishIngredientInfoPopupViewModel[] _items;
		
		public ChefIngredientInfoPopupDishesTableModel(ChefDishIngredientInfoPopupViewModel[] items)
		{
			_items = items;
		}

		public override int ColumnsCount => 2;

		/// <summary>
		/// 5 items give ceil(5 / 2) = 3 rows.
		/// </summary>
		public override int RowsCount => (int)Math.Ceiling((double)_items.Length / ColumnsCount);

		public int ItemsCount => _items.Length;

		public override object Data(Index index)
		{
			var flatIndex = index.Row * ColumnsCount + index.Column;
			// For an odd count the empty last cell returns null: with 5 items, row 2 and column 1
			// give flat index 5.
			if (flatIndex >= _items.Length)
			{
				return null;
			}
			
			return _items[flatIndex];
		}
	}
}
