/*
 * Extra reward for a dish: a percent and the original credit amount.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ExtraDishRewardDto
    {
        public int percent;
        public int originalCredits;
    }
}
