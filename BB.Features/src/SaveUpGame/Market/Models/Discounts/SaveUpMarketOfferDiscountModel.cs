/*
 * Immutable per-offer discount that holds its type, the discounted cost as reward models, and its
 * timing and percentage data.
 */
using BB.Features.Models.Rewards;
using JetBrains.Annotations;

namespace BB.Features.SaveUpGame.Market.Models.Discounts
{
    internal class SaveUpMarketOfferDiscountModel
    {
        public readonly SaveUpMarketDiscountType Type;
        /// <summary>
        /// Discounted price, in the same reward-model form as the offer's regular Price.
        /// </summary>
        [NotNull] public readonly RewardModel[] Cost;
        [NotNull] public readonly SaveUpDiscountDataModel Data;

        public SaveUpMarketOfferDiscountModel(SaveUpMarketDiscountType type,
                                              [NotNull] RewardModel[] cost,
                                              [NotNull] SaveUpDiscountDataModel data)
        {
            Type = type;
            Cost = cost;
            Data = data;
        }
    }
}
