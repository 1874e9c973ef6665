/*
 * Payload-free event with one shared Default instance, so raising it allocates no new object.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Events {
    public class PvpBallPanelZeroTimerReachedEvent : IEventBusEvent {
        public static readonly PvpBallPanelZeroTimerReachedEvent Default = new PvpBallPanelZeroTimerReachedEvent();
    }
}
