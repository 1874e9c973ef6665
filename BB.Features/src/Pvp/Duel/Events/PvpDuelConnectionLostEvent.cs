/*
 * Payload-free duel bus event. The private constructor makes Default its only instance.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpDuelConnectionLostEvent : IEventBusEvent {
        private PvpDuelConnectionLostEvent() {
        }

        public static readonly PvpDuelConnectionLostEvent Default = new PvpDuelConnectionLostEvent();
    }
}
