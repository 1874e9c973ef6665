/*
 * Rewarded is 0, so an unset value of this enum reads as Rewarded.
 */
namespace BB.Features.Bonuses.Dto
{
    public enum BonusSkuUnitStatus
    {
        Rewarded = 0,
        Failed = -1
    }
}
