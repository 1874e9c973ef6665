/*
 * Presents the pantry as a table for the MVC table view. Each shelf is one row, the column count
 * is the items-per-row value it was built with, and each cell asks its shelf for the model at that
 * column. It also carries the exclusive expiration date and the number of expiring ingredients,
 * both taken from the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryTableViewModel : AbstractTableModel
    {
        public readonly IReadOnlyList<ChefPantryShelfViewModel> Shelves;
        public readonly DateTime? ExclusiveExpirationDate;
        public readonly int ExpiringIngredientsCount;

        public ChefPantryTableViewModel(
            IReadOnlyList<ChefPantryShelfViewModel> shelves,
            DateTime? exclusiveExpirationDate,
            int expiringIngredientsCount,
            int itemsPerRow)
        {
            Shelves = shelves;
            ExclusiveExpirationDate = exclusiveExpirationDate;
            ExpiringIngredientsCount = expiringIngredientsCount;
            ColumnsCount = itemsPerRow;
        }

        public override int RowsCount => Shelves.Count;
        public override int ColumnsCount { get; }
        /// <summary>
        /// Flattens the shelves in row order, and evaluates again on every enumeration because
        /// nothing is cached.
        /// </summary>
        public IEnumerable<ChefIngredientPantryViewModel> Ingredients => Shelves.SelectMany(s => s.Ingredients);
        
        public override object Data(Index index)
        {
            // Column positions are resolved by the shelf itself. A shelf shorter than ColumnsCount
            // decides what a cell past its ingredients returns.
            return Shelves[index.Row].GetModelOnPosition(index.Column);
        }
    }
}
