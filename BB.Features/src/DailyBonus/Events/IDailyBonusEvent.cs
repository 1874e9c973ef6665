using BB.Controllers;

namespace BB.Features.DailyBonus.Events
{
    /// <summary>
    /// An event of the daily bonus that bubbles up from its controllers.
    /// </summary>
    public interface IDailyBonusEvent : IEvent
    {
    }
}
