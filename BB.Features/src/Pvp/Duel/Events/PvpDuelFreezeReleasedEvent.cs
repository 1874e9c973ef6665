/*
 * Payload-free duel bus event. The private constructor makes Default its only instance.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpDuelFreezeReleasedEvent : IEventBusEvent {
        private PvpDuelFreezeReleasedEvent() {
        }

        public static readonly PvpDuelFreezeReleasedEvent Default = new PvpDuelFreezeReleasedEvent();
    }
}
