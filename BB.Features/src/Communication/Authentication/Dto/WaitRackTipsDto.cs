/*
 * Tip strings plus a skin name and two integer timing settings.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto {
    public class WaitRackTipsDto {
        public int autoSwapIntervalMs;
        public string[] tips;
        public string skinName;
        public int timeToDisableBeforeRound;
    }
}
