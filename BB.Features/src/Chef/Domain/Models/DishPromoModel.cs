/*
 * Immutable dish promo: the rewards before the promo, its end time, the extra percent and a rule
 * id.
 */
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;

namespace BB.Features.Chef.Domain.Models
{
    internal class DishPromoModel
    {
        public readonly IReadOnlyList<RewardModel> OriginalRewards;
        public readonly DateTime EndTime;
        public readonly int PercentMore;
        public readonly int RuleId;

        public DishPromoModel(IReadOnlyList<RewardModel> originalRewards, DateTime endTime, int percentMore,
            int ruleId)
        {
            OriginalRewards = originalRewards;
            EndTime = endTime;
            PercentMore = percentMore;
            RuleId = ruleId;
        }

        /// <summary>
        /// Active only while the end time is strictly later than Time.Now; at or after that instant
        /// the promo counts as over.
        /// </summary>
        public bool IsActive => EndTime > Time.Now;
    }
}
