/*
 * Synchronous bus event with no data. Its constructor is private, so the static Default is the
 * only instance created.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpStartPowerupBarRequestedEvent : IEventBusEvent
    {
        private PvpStartPowerupBarRequestedEvent() :
            base()
        {
        }

        public static readonly PvpStartPowerupBarRequestedEvent Default = new PvpStartPowerupBarRequestedEvent();
    }
}
