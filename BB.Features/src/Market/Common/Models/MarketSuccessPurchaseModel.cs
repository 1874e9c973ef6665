/*
 * Result payload for a successful purchase: the market model, the reward views granted and an
 * array of long reward ids, all stored as given.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Market.Common.Models
{
    internal class MarketSuccessPurchaseModel
    {
        public readonly MarketModel MarketModel;
        public readonly RewardModel[] RewardViews;
        public readonly long[] RewardsIds;

        public MarketSuccessPurchaseModel(MarketModel marketModel, RewardModel[] rewardViews, long[] rewardsIds)
        {
            MarketModel = marketModel;
            RewardViews = rewardViews;
            RewardsIds = rewardsIds;
        }
    }
}
