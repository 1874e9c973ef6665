/*
 * Mutable holder of one animated reward: city, milestone, amount and reward type.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Stars.Models
{
    public class AnimationData
    {
        public int CityId;
        public int MilestoneId;
        public long Amount;
        public RewardType RewardType;
    }
}
