/*
 * End-round reply whose rewards array Enumerate returns as is, with no copy or null check.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.FtueRound.Communication
{
    internal class FtueTutorialEndRoundResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards;
        }
    }
}
