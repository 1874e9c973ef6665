/*
 * Payload-free event. On receiving it, the ball panel module registers its flow steps.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpDuelLoadingEvent : IEventBusEvent {
        private PvpDuelLoadingEvent() {
        }

        public static readonly PvpDuelLoadingEvent Default = new PvpDuelLoadingEvent();
    }
}
