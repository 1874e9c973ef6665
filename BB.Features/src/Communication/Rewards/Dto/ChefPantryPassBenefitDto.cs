/*
 * Pantry pass benefit fields that the chef tier-up options nest.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class ChefPantryPassBenefitDto
    {
        public string id;
        public int amount;
        public long endTime;
        public long nextCollectTime;
        public int tierId;
        public int secondsDuration;
    }
}
