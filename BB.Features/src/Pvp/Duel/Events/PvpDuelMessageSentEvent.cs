/*
 * Payload-free event raised by the communication service after each outgoing message is sent.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpDuelMessageSentEvent : IEventBusEvent {
        private PvpDuelMessageSentEvent() {
        }

        public static readonly PvpDuelMessageSentEvent Default = new PvpDuelMessageSentEvent();
    }
}
