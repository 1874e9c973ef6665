/*
 * Flattens collected rewards into one list: each entry's own Enumerate results are concatenated, a
 * null or empty array gives an empty sequence, and a null from an entry counts as no rewards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class CollectResultDto : IDataEnumerator<RewardDto>
    {
        public CollectedRewardDto[] collectedRewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            if(collectedRewards.IsNullOrEmpty() == false)
            {
                return ExtractRewards(collectedRewards);
            }

            return Enumerable.Empty<RewardDto>();
        }

        private static IEnumerable<RewardDto> ExtractRewards(CollectedRewardDto[] collectedRewards)
        {
            // Entries must be non-null, and ToList runs the flattening at once.
            return collectedRewards
                .Cast<IDataEnumerator<RewardDto>>()
                .SelectMany(cr => cr.Enumerate() ?? Enumerable.Empty<RewardDto>())
                .ToList();
        }
    }
}
