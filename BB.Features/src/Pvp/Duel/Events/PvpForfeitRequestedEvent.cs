/*
 * Payload-free duel bus event. The private constructor makes Default its only instance.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpForfeitRequestedEvent : IEventBusEvent {
        private PvpForfeitRequestedEvent() {
        }

        public static readonly PvpForfeitRequestedEvent Default = new PvpForfeitRequestedEvent();
    }
}
