/*
 * Names the daily bonus tabs, with None as the default zero value.
 */
namespace BB.Features.DailyBonus.Controllers
{
    public enum DailyBonusTab
    {
        None,
        Collect,
        PaidWheel,
        Wheel,
    }
}
