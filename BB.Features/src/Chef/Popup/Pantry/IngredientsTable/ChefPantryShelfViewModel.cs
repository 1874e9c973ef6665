/*
 * Base shelf: an ordered list of ingredient cells. The locked category and locked set shelves
 * extend it, and GetModelOnPosition maps a slot index to its cell model.
 */
using System.Collections.Generic;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryShelfViewModel
    {
        public readonly IReadOnlyList<ChefIngredientPantryViewModel> Ingredients;

        public ChefPantryShelfViewModel(IReadOnlyList<ChefIngredientPantryViewModel> ingredients)
        {
            Ingredients = ingredients;
        }

        /// <summary>
        /// Returns null when the position is at or past the end of the list; with 3 ingredients,
        /// position 3 gives null.
        /// </summary>
        public ViewModelBase GetModelOnPosition(int position)
        {
            if (position < Ingredients.Count)
            {
                return Ingredients[position];
            }

            return null;
        }
    }
}
