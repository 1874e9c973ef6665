/*
 * Wraps one group of rewards for a trade offer; ChefTradeOfferModel.Rewards holds an array of
 * these groups.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTradeOfferRewardModel
    {
        public readonly RewardModel[] Rewards;
        
        public ChefTradeOfferRewardModel(RewardModel[] rewards)
        {
            this.Rewards = rewards;
        }
    }
}
