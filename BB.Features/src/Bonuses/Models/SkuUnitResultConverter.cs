/*
 * Extracts rewards from collect results, keeping only units whose status is Rewarded and
 * flattening their reward arrays into one sequence.
 */
using BB.Features.Bonuses.Dto;
using BB.Features.Communication.Rewards.Dto;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Bonuses.Models
{
    public static class SkuUnitResultConverter
    {
        public static IEnumerable<RewardDto> ToRewardDtos(this SkuUnitResultDto[] skuUnitResults)
        {
            // The null-conditional covers the whole chain, so a null array yields an empty
            // sequence instead of throwing.
            return skuUnitResults?.Where(su => su.rewardResult.statusCode == BonusSkuUnitStatus.Rewarded)
                .SelectMany(skuUnitResult => skuUnitResult.rewardResult.result) ?? System.Array.Empty<RewardDto>();
        }

        public static IEnumerable<RewardDto> ToRewardDtos(this RewardResultDto[] skuUnitResults)
        {
            return skuUnitResults?.Where(x => x.statusCode == BonusSkuUnitStatus.Rewarded)
                .SelectMany(x => x.result) ?? System.Array.Empty<RewardDto>();
        }
    }
}
