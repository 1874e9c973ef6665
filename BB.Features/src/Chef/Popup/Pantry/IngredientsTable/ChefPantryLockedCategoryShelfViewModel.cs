/*
 * Shelf of ingredients behind a locked category; it keeps the category name and order id, which a
 * row view shows as the next shelf's header title and icon.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryLockedCategoryShelfViewModel : ChefPantryShelfViewModel
    {
        public readonly string CategoryTitle;
        public readonly int CategoryOrderId;

        public ChefPantryLockedCategoryShelfViewModel(IReadOnlyList<ChefIngredientPantryViewModel> ingredients,
            CategoryModel category) : base(ingredients)
        {
            CategoryTitle = category.Name;
            CategoryOrderId = category.OrderId;
        }
    }
}
