/*
 * Tier-wide extra dish reward: a percentage and an end time as a raw long.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefTiersExtraDishRewardDto
    {
        public int percent;
        public long endTime;
    }
}
