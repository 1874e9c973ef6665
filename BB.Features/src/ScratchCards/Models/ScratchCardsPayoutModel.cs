/*
 * Holds the payout for a loot-table entry: the tile entities involved, the current reward and an
 * optional earlier reward.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsPayoutModel
    {
        public readonly IReadOnlyList<ScratchCardsCardEntityModel> Entities;
        public readonly RewardModel CurrentReward;
        public readonly RewardModel OldReward;

        public ScratchCardsPayoutModel(IReadOnlyList<ScratchCardsCardEntityModel> entities, RewardModel currentReward, RewardModel oldReward)
        {
            Entities = entities;
            CurrentReward = currentReward;
            OldReward = oldReward;
        }

        /// <summary>
        /// The promo counts as active whenever OldReward is not null. The current reward plays no
        /// part in this check.
        /// </summary>
        public bool IsPromoActive => OldReward != null;
    }
}
