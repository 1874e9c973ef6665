/*
 * Models one shelf as a single-row table whose columns are ingredient slots, itemsPerRow of them.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryConfirmationShelfTableModel : AbstractTableModel
    {
        public readonly IReadOnlyList<PickedIngredientViewModel> Ingredients;

        public override int RowsCount => 1;
        public override int ColumnsCount { get; }

        public GoldenPantryConfirmationShelfTableModel(IReadOnlyList<PickedIngredientViewModel> ingredients, int itemsPerRow)
        {
            Ingredients = ingredients;
            ColumnsCount = itemsPerRow;
        }

        public override object Data(Index index)
        {
            // Columns past the ingredient count return null; with 3 ingredients and 4 columns,
            // column 3 is empty.
            var itemIndex = index.Column;
            return itemIndex < Ingredients.Count
                ? Ingredients[itemIndex]
                : null;
        }
    }
}
