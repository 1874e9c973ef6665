/*
 * Read-only pair of an ingredient id and a long amount, both set when the model is constructed.
 */
namespace BB.Features.Chef.External.NewIngredients.Common
{
    internal class ChefPickedIngredientModel
    {
        public readonly int IngredientId;
        public readonly long Amount;

        public ChefPickedIngredientModel(int ingredientId, long amount)
        {
            IngredientId = ingredientId;
            Amount = amount;
        }
    }
}
