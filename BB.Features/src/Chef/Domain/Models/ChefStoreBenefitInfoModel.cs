/*
 * Immutable pair that links a chef tier id to the benefit percent stored for that tier.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class ChefStoreBenefitInfoModel
    {
        public readonly int TierId;
        public readonly int BenefitPercent;

        public ChefStoreBenefitInfoModel(int tierId, int benefitPercent)
        {
            TierId = tierId;
            BenefitPercent = benefitPercent;
        }
    }
}
