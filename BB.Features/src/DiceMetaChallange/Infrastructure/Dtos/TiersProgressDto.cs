/*
 * Server form of tier progress: current and maximum tier, value against max, and rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.DiceMetaChallange.Infrastructure.Dtos
{
    internal class TiersProgressDto
    {
        public int currentTierNumber;
        public int maxTierNumber;
        public int value;
        public int max;
        public RewardDto[] rewards;
    }
}
