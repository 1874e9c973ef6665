/*
 * Models the whole confirmation list as a one-column table with one row per shelf model.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryConfirmationTableViewModel : AbstractTableModel
    {
        public readonly IReadOnlyList<GoldenPantryConfirmationShelfTableModel> Shelves;

        public override int RowsCount => Shelves.Count;
        public override int ColumnsCount => 1;
        
        /// <summary>
        /// Flattens all shelves' ingredients in shelf order, evaluated anew each time it is
        /// enumerated.
        /// </summary>
        public IEnumerable<PickedIngredientViewModel> Ingredients => Shelves.SelectMany(s => s.Ingredients);

        public GoldenPantryConfirmationTableViewModel(IReadOnlyList<GoldenPantryConfirmationShelfTableModel> shelves)
        {
            Shelves = shelves;
        }

        /// <summary>
        /// Returns the row's shelf model, which the popup's table binding shows with a shelf view.
        /// </summary>
        public override object Data(Index index) => Shelves[index.Row];
    }
}
