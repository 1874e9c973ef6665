/*
 * Parameterless async event-bus event; its private constructor makes the shared Default the only
 * instance other code can use.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Matching.Events
{
    internal class PvpFinishMatchingRequestedEvent : IEventBusAsyncEvent
    {
        public static readonly PvpFinishMatchingRequestedEvent Default = new PvpFinishMatchingRequestedEvent();
        
        private PvpFinishMatchingRequestedEvent()
        {
        }
    }
}
