/*
 * Holds the reward models of one hidden offer, stored as given; replaced behaviors carry an array
 * of these.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Market.Common.Models.Behaviors
{
    internal class MarketHiddenOfferModel
    {
        public readonly RewardModel[] RewardViews;

        public MarketHiddenOfferModel(RewardModel[] rewardViews)
        {
            RewardViews = rewardViews;
        }
    }
}
