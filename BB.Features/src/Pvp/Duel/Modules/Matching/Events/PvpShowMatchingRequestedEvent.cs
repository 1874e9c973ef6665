/*
 * Parameterless async event-bus event; the private constructor leaves the static Default as the
 * single instance other code can reach.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Matching.Events
{
    internal class PvpShowMatchingRequestedEvent : IEventBusAsyncEvent
    {
        public static readonly PvpShowMatchingRequestedEvent Default = new PvpShowMatchingRequestedEvent();
        
        private PvpShowMatchingRequestedEvent()
        {
        }
    }
}
