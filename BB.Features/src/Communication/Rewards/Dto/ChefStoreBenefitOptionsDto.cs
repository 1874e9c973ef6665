/*
 * Chef store benefit data inside reward options.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class ChefStoreBenefitOptionsDto
    {
        public int tierId;
        public int benefitPercentage;
        public bool isExtraMultiplier;
    }
}
