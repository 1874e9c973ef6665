/*
 * Same two credit amounts as WedgePromoBannerRewardDto, in PascalCase fields.
 */
namespace BB.Features.DailyWheel.Communication.Models
{
    public class WedgePromoBannerRewardModel
    {
        public int CreditsAmount;
        public int MultipliedCreditsAmount;
    }
}
