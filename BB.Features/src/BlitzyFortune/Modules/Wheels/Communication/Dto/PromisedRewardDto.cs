/*
 * Promised reward data: a regular reward, a daily credits amount and its duration in days.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class PromisedRewardDto
    {
        public RewardDto regularReward;

        public int dailyCreditsDurationDays;
        public int dailyCredits;
    }
}
