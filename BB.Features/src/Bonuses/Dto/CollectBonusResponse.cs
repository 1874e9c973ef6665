/*
 * Collect reply: a non-null code signals an error to BonusService, and skuUnitResults carries the
 * per-unit reward outcomes.
 */
using System.Collections.Generic;
using BB.Features.Bonuses.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Zuul;

namespace BB.Features.Bonuses.Dto
{
    public class CollectBonusResponse : GatewayZuulErrorResponse, IDataEnumerator<RewardDto>
    {
        public int? code;
        public SkuUnitResultDto[] skuUnitResults;

        /// <summary>
        /// Enumeration yields only rewards from units with Rewarded status.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return skuUnitResults.ToRewardDtos();
        }
    }
}
