/*
 * Holds a single tier id, one_reward_tier_id, used in UserMultipliersResponse.
 */
namespace BB.Features.Communication.User.Model
{
    public class UserTierDto
    {
        public int one_reward_tier_id;
    }
}
