/*
 * Pairs a tile combination with its current reward and, during a promo, the earlier reward.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MinigamePayoutModel
    {
        public readonly IReadOnlyList<MinigameCardEntityModel> Entities;

        public readonly RewardModel CurrentReward;
        public readonly RewardModel OldReward;

        public MinigamePayoutModel(IReadOnlyList<MinigameCardEntityModel> entities, RewardModel currentReward, RewardModel oldReward)
        {
            Entities = entities;
            CurrentReward = currentReward;
            OldReward = oldReward;
        }

        /// <summary>
        /// True exactly when an earlier reward was supplied.
        /// </summary>
        public bool IsPromoActive => OldReward != null;
    }
}
