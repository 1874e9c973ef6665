/*
 * Tile action that carries rewards to collect, the view type they are shown with, and a promo
 * model.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class CollectRewardsTileActionModel : TileActionModel
    {
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly RewardActionViewType ViewType;
        public readonly CollectRewardsActionPromoModel Promo;

        /// <summary>
        /// The base constructor fixes Type to TileActionType.CollectRewards, so code that switches
        /// on Type can treat it as this class; none of the arguments are checked.
        /// </summary>
        public CollectRewardsTileActionModel(IReadOnlyList<RewardModel> rewards, RewardActionViewType viewType,
            CollectRewardsActionPromoModel promo) : base(TileActionType.CollectRewards)
        {
            this.Rewards = rewards;
            this.ViewType = viewType;
            this.Promo = promo;
        }
    }
}
