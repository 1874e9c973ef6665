/*
 * Wedge reward amount, its multiplied value, and a multiplier-affected flag.
 */
namespace BB.Features.DailyWheel.Communication.Dto
{
    public class WedgeRewardInfoDto
    {
        public int amount;
        public int multiplied_amount;
        public bool prs_multiplier_affected;
    }
}
