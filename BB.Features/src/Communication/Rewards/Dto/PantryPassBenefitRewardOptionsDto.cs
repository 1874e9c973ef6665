/*
 * Pantry pass benefit reward options, including cooldown time.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class PantryPassBenefitRewardOptionsDto
    {
        public string id;
        public int amount;
        public long endTime;
        public long cooldownTime;
        public int tierId;
        public int secondsDuration;
    }
}
