/*
 * One outcome: its reward views and whether it is a jackpot.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabItemRewardDto
    {
        public bool isJackpot;
        public RewardDto[] rewardViews;
    }
}
