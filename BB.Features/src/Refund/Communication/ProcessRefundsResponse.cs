/*
 * Response carrying the granted rewards; enumerating it through IDataEnumerator tags each reward
 * as a refund. The array defaults to empty, so a response without rewards enumerates nothing.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.Refund.Communication
{
    public class ProcessRefundsResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards = new RewardDto[0];

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            foreach (var r in rewards)
            {
                yield return PrepareRefundReward(r);
            }
        }

        private static RewardDto PrepareRefundReward(RewardDto r)
        {
            // Changes the DTO in place, so the refund tag stays on the array element after
            // enumeration.
            r.event_id = RewardEvent.Refund;
            return r;
        }
    }
}
