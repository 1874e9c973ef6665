/*
 * Names a dish ingredient and how many of it are missing; DishIndicationsModel carries one of
 * these.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class MissingIngredientModel
    {
        public readonly DishIngredientModel DishIngredient;
        public readonly int MissingAmount;

        public MissingIngredientModel(DishIngredientModel dishIngredient, int missingAmount)
        {
            DishIngredient = dishIngredient;
            MissingAmount = missingAmount;
        }
    }
}
