/*
 * A gift placed partway through a chef tier, with a position and a points amount; IsCollected is a
 * public mutable field so collection can be recorded in place.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class MidTierGiftModel
    {
        public readonly int Position;
        public readonly int PointsAmount;
        public bool IsCollected;

        public MidTierGiftModel(int position, int pointsAmount, bool isCollected)
        {
            Position = position;
            PointsAmount = pointsAmount;
            IsCollected = isCollected;
        }
    }
}
