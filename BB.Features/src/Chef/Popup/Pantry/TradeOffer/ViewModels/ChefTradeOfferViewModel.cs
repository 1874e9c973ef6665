/*
 * Holds a trade offer's ingredient view models and reward models as readonly arrays set in the
 * constructor.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels
{
    internal class ChefTradeOfferViewModel
    {
        public readonly ChefTradeOfferIngredientViewModel[] Ingredients;
        public readonly ChefTradeOfferRewardModel[] Rewards;

        public ChefTradeOfferViewModel(ChefTradeOfferIngredientViewModel[] ingredients, ChefTradeOfferRewardModel[] rewards)
        {
            Ingredients = ingredients;
            Rewards = rewards;
        }
    }
}
