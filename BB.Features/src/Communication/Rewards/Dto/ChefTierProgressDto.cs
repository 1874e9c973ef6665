/*
 * Chef tier progress carried in reward options.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class ChefTierProgressDto
    {
        public float previous_tier_progress;
        public int previous_tier_points;
        public int required_tier_points;
    }
}
