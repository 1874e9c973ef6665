/*
 * Reports a card update that daubed an unmarked square whose ball was not yet pushed, naming the
 * card's user, the square index and its ball number.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Cards.Events
{
    internal class PvpInvalidCardUpdateReceivedEvent : IEventBusEvent
    {
        public readonly string UserId;
        public readonly int SquareIndex;
        public readonly int BallNumber;

        public PvpInvalidCardUpdateReceivedEvent(string userId, int squareIndex, int ballNumber)
        {
            UserId      = userId;
            SquareIndex = squareIndex;
            BallNumber  = ballNumber;
        }
    }
}
