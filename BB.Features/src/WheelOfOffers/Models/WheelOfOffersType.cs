/*
 * Wheel triggers. Values start at 1, so zero matches no member.
 */
namespace BB.Features.WheelOfOffers.Models
{
    public enum WheelOfOffersType
    {
        OnProgressFilled = 1,
        OnLastChance = 2,
        OnForcedLastChance = 3
    }
}
