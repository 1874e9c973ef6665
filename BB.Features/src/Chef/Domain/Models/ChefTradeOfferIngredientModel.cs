/*
 * Immutable pairing of an ingredient with the amount of it listed in a trade offer, as held in
 * ChefTradeOfferModel.Ingredients.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTradeOfferIngredientModel
    {
        public readonly IngredientModel Ingredient;
        public readonly int Amount;
        
        public ChefTradeOfferIngredientModel(IngredientModel ingredient, int amount)
        {
            Ingredient = ingredient;
            Amount = amount;
        }
    }
}
