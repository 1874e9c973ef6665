/*
 * Collect response carrying granted rewards on top of the gateway error fields. Enumerate yields
 * an empty sequence when rewards is null, so callers can iterate without null checks.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Zuul;

namespace BB.Features.BingoPoints.BingoPointsService.Dto
{
    public class CollectBingoPointsRewardsResponse : GatewayZuulErrorResponse, IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
