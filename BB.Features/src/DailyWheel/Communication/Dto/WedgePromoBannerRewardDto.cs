/*
 * Credit amounts for the wheel's promo banner, plain and multiplied.
 */
namespace BB.Features.DailyWheel.Communication.Dto
{
    public class WedgePromoBannerRewardDto
    {
        public int credits_amount;
        public int multiplied_credits_amount;
    }
}
