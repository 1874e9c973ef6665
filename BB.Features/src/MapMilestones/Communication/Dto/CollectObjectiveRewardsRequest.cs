/*
 * Request and response shapes for collecting objective rewards: the request carries objective ids,
 * and the response carries the collected ids and their rewards. Enumerate yields the rewards, or
 * an empty sequence when the array is null.
 */
using Core.Http;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Rewards.Dto;
using XLog;

namespace BB.Features.MapMilestones.Communication.Dto
{
    public class CollectObjectiveRewardsRequest : AuthenticatedRequestBase
    {
        public int[] objective_ids;
    }

    public class CollectObjectiveRewardsResponse : IDataEnumerator<RewardDto>
    {
        public int[] objective_ids;
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
