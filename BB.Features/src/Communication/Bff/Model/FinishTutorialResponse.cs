/*
 * Response to finishing the tutorial, exposing its free-round rewards as an enumerable. A null
 * array yields an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Bff.Model
{
    public class FinishTutorialResponse:IDataEnumerator<RewardDto>
    {
        public RewardDto[] free_round;
         IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate() => free_round ?? Enumerable.Empty<RewardDto>();
    }
}
