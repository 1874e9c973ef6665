/*
 * Same amounts and flag as WedgeRewardInfoDto, in PascalCase fields.
 */
namespace BB.Features.DailyWheel.Communication.Models
{
    public class WedgeRewardInfoModel
    {
        public int Amount;
        public int MultipliedAmount;
        public bool PrsMultiplierAffected;
    }
}
