/*
 * Models one shelf as a table with a single row and one column per slot. A column past the end of
 * the ingredient list returns null, so a short list leaves the trailing cells without data.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal class ChefGoldenPantryShelfTableModel : AbstractTableModel
    {
        public readonly IReadOnlyList<ChefGoldenPantryIngredientViewModel> Ingredients;

        public ChefGoldenPantryShelfTableModel(IReadOnlyList<ChefGoldenPantryIngredientViewModel> ingredients,
            int itemsPerRow)
        {
            Ingredients = ingredients;

            // The column count is fixed by the slot count passed in, not by how many ingredients
            // there are.
            ColumnsCount = itemsPerRow;
        }

        public override int RowsCount => 1;

        public override int ColumnsCount { get; }

        public override object Data(Index index)
        {
            var column = index.Column;

            // For example, with 3 ingredients and 5 columns, columns 3 and 4 return null.
            if (column >= Ingredients.Count)
            {
                return null;
            }

            return Ingredients[column];
        }
    }
}
