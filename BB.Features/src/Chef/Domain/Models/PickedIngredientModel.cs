/*
 * Tracks how many of an ingredient have been picked; PickedAmount starts at 0 and is a mutable
 * field.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class PickedIngredientModel
    {
        public readonly IngredientModel Ingredient;
        public int PickedAmount;

        public PickedIngredientModel(IngredientModel ingredient)
        {
            Ingredient = ingredient;
        }
    }
}
