using System.Collections.Generic;
using System.Linq;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    /// <summary>
    /// One row per shelf and a single column, so each table cell holds a whole shelf.
    /// </summary>
    internal class ChefGoldenPantryTableViewModel : AbstractTableModel
    {
        public readonly IReadOnlyList<ChefGoldenPantryShelfTableModel> Shelves;

        public ChefGoldenPantryTableViewModel(IReadOnlyList<ChefGoldenPantryShelfTableModel> shelves) => Shelves = shelves;

        public override int RowsCount => Shelves.Count;

        public override int ColumnsCount => 1;

        /// <summary>
        /// Flattens the shelves in order, so the result matches the order the factory produced.
        /// </summary>
        public IEnumerable<ChefGoldenPantryIngredientViewModel> Ingredients => Shelves.SelectMany(s => s.Ingredients);

        public override object Data(Index index) => Shelves[index.Row];

        public override int OrderRole(Index index) => index.Row;
    }
}
