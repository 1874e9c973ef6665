/*
 * Prize kinds, with Undefined as the zero default, followed by Generic and DailyBonus.
 */
namespace BB.Features.MapMilestones.Models
{
    public enum MapMilestonePrizeType
    {
        Undefined,
        Generic,
        DailyBonus
    }
}
