/*
 * Mid-tier gift: position, points amount and a collected flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefMidTierGiftDto
    {
        public int position;
        public int pointsAmount;
        public bool isCollected;
    }
}
