/*
 * Async event-bus event carrying one duel matching status, assigned in the constructor and fixed
 * afterwards because the field is readonly.
 */
using BB.EventBus;
using BB.Features.Pvp.Duel.Communication.Models;

namespace BB.Features.Pvp.Duel.Modules.Matching.Events
{
    internal class PvpShowOpponentNotFoundRequestedEvent : IEventBusAsyncEvent
    {
        public readonly PvpDuelMatchingStatus MatchingStatus;

        public PvpShowOpponentNotFoundRequestedEvent(PvpDuelMatchingStatus status)
        {
            MatchingStatus = status;
        }
    }
}
