/*
 * Raised by PvpBallCaller when a ball's scheduled time passes and it joins the call queue.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Events {
    public class PvpBallPushedEvent : IEventBusEvent {
        public int BallNumber { get; }

        public PvpBallPushedEvent(int ballNumber) {
            BallNumber = ballNumber;
        }
    }
}
