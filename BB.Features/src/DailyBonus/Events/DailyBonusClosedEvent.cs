/*
 * A data-free marker event; only its type distinguishes it among IDailyBonusEvent implementations.
 */
namespace BB.Features.DailyBonus.Events
{
    public class DailyBonusClosedEvent : IDailyBonusEvent
    {
    }
}
