/*
 * Raised by the ball panel module's countdown step; the panel controller starts its round timer on
 * it.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpStartDuelTimerEvent : IEventBusEvent {
        private PvpStartDuelTimerEvent() {
        }

        public static readonly PvpStartDuelTimerEvent Default = new PvpStartDuelTimerEvent();
    }
}
