/*
 * Pairs a trade-offer ingredient model with the path of its image, both fixed at construction.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels
{
    internal class ChefTradeOfferIngredientViewModel
    {
        public readonly ChefTradeOfferIngredientModel TradeOfferIngredient;
        public readonly string IngredientImagePath;

        public ChefTradeOfferIngredientViewModel(ChefTradeOfferIngredientModel tradeOfferIngredient, string ingredientImagePath)
        {
            TradeOfferIngredient = tradeOfferIngredient;
            IngredientImagePath = ingredientImagePath;
        }
    }
}
