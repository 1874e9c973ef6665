/*
 * Payload-free event exposed as a shared Default instance; it carries no data.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Events {
    internal class PvpTurnOnLampsOnBallPanelEvent : IEventBusEvent {
        public static readonly PvpTurnOnLampsOnBallPanelEvent Default = new PvpTurnOnLampsOnBallPanelEvent();
    }
}
