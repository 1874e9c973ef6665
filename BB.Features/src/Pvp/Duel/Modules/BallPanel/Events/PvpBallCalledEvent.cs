/*
 * Raised by PvpBallCaller when a queued ball is called, carrying its number.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.BallPanel.Events {
    public class PvpBallCalledEvent : IEventBusEvent {
        public int BallNumber { get; }
        
        public PvpBallCalledEvent(int ballNumber) {
            BallNumber = ballNumber;
        }
    }
}
