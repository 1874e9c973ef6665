/*
 * Presents ingredient rows as one horizontal row whose column count can exceed the item count,
 * with the extra columns wrapping back onto the items.
 */
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoPopupTableModel : AbstractTableModel
	{
		private readonly ChefIngredientInfoPopupItemViewModel[] _items;
		private readonly int _extraCapacity;
		
		public ChefIngredientInfoPopupTableModel(ChefIngredientInfoPopupItemViewModel[] items, int extraCapacity)
		{
			_items = items;
			_extraCapacity = extraCapacity;
		}

		public override int RowsCount => 1;

		public override int ColumnsCount => _items.Length + _extraCapacity;

		public override object Data(Index index)
		{
			// 3 items with extra capacity 2 give 5 columns, and column 4 maps to item 4 % 3 = 1.
			var arrayIndex = index.Column % _items.Length;

			return _items[arrayIndex];
		}
	}
}
