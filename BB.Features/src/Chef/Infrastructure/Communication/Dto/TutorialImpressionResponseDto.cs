/*
 * Tutorial impression response whose rewards are enumerated, falling back to
 * Array<RewardDto>.Empty when the array is null.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class TutorialImpressionResponseDto : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Array<RewardDto>.Empty;
        }
    }
}
