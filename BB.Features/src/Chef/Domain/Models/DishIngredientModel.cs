/*
 * Immutable pairing of an ingredient with the amount of it needed to cook the dish, as listed in
 * DishModel.Ingredients.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class DishIngredientModel
    {
        public readonly IngredientModel Ingredient;
        public readonly int AmountToCook;

        public DishIngredientModel(IngredientModel ingredient, int amountToCook)
        {
            Ingredient = ingredient;
            AmountToCook = amountToCook;
        }
    }
}
