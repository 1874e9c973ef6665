/*
 * Bubbling event that reports a completed card bar, carrying the card and its bar view. OnEndRound
 * marks completion from a reward summary, and IsPowerUp marks completion forced by a power-up. All
 * fields are readonly and set once.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    internal class LightningCompletedCardProgressBarEvent : IEvent
    {
        public readonly ILightningCardProgressBarView CardBarView;
        public readonly IBingoCard BingoCard;
        public readonly bool OnEndRound;
        public readonly bool IsPowerUp;

        public LightningCompletedCardProgressBarEvent(
            IBingoCard bingoCard,
            ILightningCardProgressBarView cardBarView,
            bool onEndRound,
            bool isPowerUp)
        {
            BingoCard = bingoCard;
            OnEndRound = onEndRound;
            CardBarView = cardBarView;
            IsPowerUp = isPowerUp;
        }
    }
}
