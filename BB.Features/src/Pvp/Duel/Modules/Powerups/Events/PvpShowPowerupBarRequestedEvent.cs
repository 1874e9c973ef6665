/*
 * Async bus event with no data. The private constructor means the shared Default instance is the
 * one to publish.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpShowPowerupBarRequestedEvent : IEventBusAsyncEvent
    {
        private PvpShowPowerupBarRequestedEvent()
        {
        }

        public static readonly PvpShowPowerupBarRequestedEvent Default = new PvpShowPowerupBarRequestedEvent();
    }
}
