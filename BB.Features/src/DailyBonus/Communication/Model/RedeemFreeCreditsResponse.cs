/*
 * The result of redeeming free credits. It exposes the rewards, and the next wheel when present,
 * through two data enumerators, and takes its timestamp through a settable property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DailyWheel.Communication.Dto;

namespace BB.Features.DailyBonus.Communication.Model
{
    public class RedeemFreeCreditsResponse : INeedTimestamp, IDataEnumerator<RewardDto>, IDataEnumerator<DailyBonusWheelGroup>
    {
        public RewardDto[] rewards;
        public DailyBonusWheelDto wheel;
        public int next_level;
        public Dictionary<int, int> trs_multipliers;
        public long next_date;
        public DateTime Timestamp { get; set; }
        
        public IEnumerable<RewardDto> Enumerate()
        {
            // A null rewards array enumerates as empty instead of throwing.
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
        
        IEnumerable<DailyBonusWheelGroup> IDataEnumerator<DailyBonusWheelGroup>.Enumerate()
        {
            // Yields at most one group, which bundles the wheel with the next level and the
            // multipliers; with no wheel the sequence is empty.
            if (wheel != null)
                yield return new DailyBonusWheelGroup(wheel, next_level, trs_multipliers);
        }
    }
}
