/*
 * Received PRS details with lowercase public fields, copied into PrsDetailsModel by
 * PrsDetailsConverter.
 */
using BB.Features.OneReward;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Dto
{
    internal class PrsDetailsDto
    {
        public OneRewardTier tierStatus;
        public string statusText;
        public string indicatorText;
    }
}
