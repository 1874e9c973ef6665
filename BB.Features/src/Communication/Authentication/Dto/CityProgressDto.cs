/*
 * City level progress. points and pointsToLevel are float, so fractional progress survives, while
 * level and progressionScale are int.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CityProgressDto
    {
        public int level;

        public float points;

        public float pointsToLevel;

        public int progressionScale;

        public RewardDto[] rewards;
    }
}
