/*
 * Fish gift payload whose reward enumeration covers only the rewards array. The availability flags
 * and fun fact are carried but not enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Dto
{
    internal class FishGiftDto: IDataEnumerator<RewardDto>
    {
        public bool nextRewardAvailable;
        public RewardDto[] rewards;
        public bool nextFunFactAvailable;
        public FactDto funFact;

        /// <summary>
        /// A null or empty array gives Enumerable.Empty, and otherwise the array itself is
        /// returned, so rewards is never enumerated when null.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => rewards.IsNullOrEmpty() ? Enumerable.Empty<RewardDto>() : rewards;
    }
}
