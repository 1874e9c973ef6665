/*
 * Holds the two reward arrays produced when a trade offer is accepted, set once through the
 * constructor.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels
{
    internal class ChefAcceptedTradeOfferViewModel
    {
        public readonly RewardModel[] Rewards;
        public readonly RewardModel[] ProcessedRewards;

        public ChefAcceptedTradeOfferViewModel(RewardModel[] rewards, RewardModel[] processedRewards)
        {
            Rewards = rewards;
            ProcessedRewards = processedRewards;
        }
    }
}
