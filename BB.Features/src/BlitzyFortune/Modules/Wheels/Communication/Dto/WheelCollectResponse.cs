/*
 * Collect response with a status, the suitable wheels and a collect result; enumerating it yields
 * only the collect result's rewards, or nothing when collectResult is null.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WheelCollectResponse : IDataEnumerator<RewardDto>
    {
        public string status;
        public WheelDto[] suitableWheels;
        public CollectResultDto collectResult;

        public IEnumerable<RewardDto> Enumerate()
        {
            if (collectResult != null)
            {
                return collectResult.Enumerate();
            }

            return Enumerable.Empty<RewardDto>();
        }
    }
}
