/*
 * Empty event type with no data; only its type identifies it.
 */
using BB.Controllers;

namespace BB.Features.DailyBonus.Events
{
    public class ShowDailyBonusTutorialEvent : IEvent
    {
    }
}
