/*
 * Carries whether user input is blocked. Unlike the payload-free events, every raise creates a new
 * instance.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpUserInputStateChangedEvent : IEventBusEvent {
        public bool IsBlocked { get; }

        public PvpUserInputStateChangedEvent(bool isBlocked) {
            IsBlocked = isBlocked;
        }
    }
}
