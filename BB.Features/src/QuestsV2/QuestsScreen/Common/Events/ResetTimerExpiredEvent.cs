/*
 * Signals that a quests reset countdown has run out; it carries no data, so one shared instance is
 * reused for every dispatch.
 */
using BB.Controllers;

namespace BB.Features.QuestsV2.QuestsScreen.Common.Events
{
    internal class ResetTimerExpiredEvent : IEvent
    {
        public static readonly ResetTimerExpiredEvent Instance = new ResetTimerExpiredEvent();
    }
}
