/*
 * Immutable chef tier: id, name, points target, and arrays of benefits and mid-tier gifts. The
 * arrays are kept by reference, so changes to a gift's IsCollected are seen by every holder of the
 * tier.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTierModel
    {
        public readonly int Id;
        public readonly string Name;
        public readonly int PointsTarget;
        public readonly ChefTierBenefitModel[] Benefits;
        public readonly MidTierGiftModel[] MidTierGifts;

        public ChefTierModel(int id, string name, int pointsTarget, ChefTierBenefitModel[] benefits, MidTierGiftModel[] midTierGifts)
        {
            Id = id;
            Name = name;
            PointsTarget = pointsTarget;
            Benefits = benefits;
            MidTierGifts = midTierGifts;
        }
    }
}
