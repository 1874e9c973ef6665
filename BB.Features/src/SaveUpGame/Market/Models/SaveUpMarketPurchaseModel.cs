/*
 * Result of a purchase: the market from the response, plus its reward views and rewards. The
 * converter builds Rewards with SelectArraySafe and RewardViews with SelectArray.
 */
using BB.Features.Models.Rewards;
using JetBrains.Annotations;

namespace BB.Features.SaveUpGame.Market.Models
{
    internal class SaveUpMarketPurchaseModel
    {
        public readonly SaveUpMarketModel MarketModel;
        [NotNull] public readonly RewardModel[] RewardViews;
        [NotNull] public readonly RewardModel[] Rewards;

        public SaveUpMarketPurchaseModel(SaveUpMarketModel marketModel,
                                         [NotNull] RewardModel[] rewardViews,
                                         [NotNull] RewardModel[] rewards)
        {
            MarketModel = marketModel;
            RewardViews = rewardViews;
            Rewards = rewards;
        }
    }
}
