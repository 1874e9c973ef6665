/*
 * Server reply to a joker exchange: the granted rewards, optional brag info used for sharing, and
 * an expiry flag. Its rewards can be enumerated by generic reward handling.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using Core.Utils;

namespace BB.Features.Joker.Communication
{
    public class JokerExchangeResponseDto : IDataEnumerator<RewardDto>
    {
        // ReSharper disable InconsistentNaming
        public RewardDto[] rewards;

        public BragInfoDto bragInfo;
        
        public bool isExpired;
        // ReSharper restore InconsistentNaming

        public IEnumerable<RewardDto> Enumerate()
        {
            // A null rewards array yields an empty sequence, so callers never get null.
            return rewards ?? Array<RewardDto>.Empty;
        }
    }
}
