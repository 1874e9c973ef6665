/*
 * Payload-free duel bus event. The private constructor makes Default its only instance.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpDuelFreezeOccurredEvent :IEventBusEvent {
        private PvpDuelFreezeOccurredEvent() {
        }

        public static readonly PvpDuelFreezeOccurredEvent Default = new PvpDuelFreezeOccurredEvent();
    }
}
