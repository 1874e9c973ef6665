/*
 * Shelf of ingredients behind a locked category set; it keeps the set name and order id for the
 * row header, alongside the category shelf variant.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;


namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryLockedSetShelfViewModel : ChefPantryShelfViewModel
    {
        public readonly string SetTitle;
        public readonly int SetOrderId;

        public ChefPantryLockedSetShelfViewModel(IReadOnlyList<ChefIngredientPantryViewModel> ingredients,
            CategorySetModel categorySet) : base(ingredients)
        {
            SetTitle = categorySet.Name;
            SetOrderId = categorySet.OrderId;
        }
    }
}
