/*
 * Immutable pair of an ingredient id and an amount, from which ChefNewIngredientModel takes its
 * IngredientId.
 */
namespace BB.Features.Chef.External.CollectIngredients.Common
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
