/*
 * Server reply listing milestone rewards; Enumerate returns an empty sequence when rewards is
 * null, so callers need no null check.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.ProcessMilestone.Communication
{
    public class ProcessMilestoneResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
