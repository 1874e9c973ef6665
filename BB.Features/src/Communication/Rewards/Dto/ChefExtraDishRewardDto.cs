/*
 * Extra dish reward fields, used in reward options and chef tier-up data.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class ChefExtraDishRewardDto
    {
        public int percent;
        public int percentTotal;
        public long duration;
        public long endDate;
    }
}
