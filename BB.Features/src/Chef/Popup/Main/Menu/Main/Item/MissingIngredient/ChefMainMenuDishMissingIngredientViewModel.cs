/*
 * Data for one missing-ingredient cell: how many units are missing, the ingredient and its image
 * path, in read-only fields set once by the constructor.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient
{
    internal class ChefMainMenuDishMissingIngredientViewModel
    {
        public readonly int MissingAmount;
        public readonly string IngredientImagePath;
        public readonly IngredientModel Ingredient;

        /// <summary>
        /// The parameter order (amount, ingredient, imagePath) differs from the field declaration
        /// order.
        /// </summary>
        public ChefMainMenuDishMissingIngredientViewModel(int amount, IngredientModel ingredient, string imagePath)
        {
            MissingAmount = amount;
            Ingredient = ingredient;
            IngredientImagePath = imagePath;
        }
    }
}
