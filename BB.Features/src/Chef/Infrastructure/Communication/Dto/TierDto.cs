/*
 * Tier id with its list of tips.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class TierDto
    {
        public int id;
        public ChefTipDto[] tips;
    }
}
