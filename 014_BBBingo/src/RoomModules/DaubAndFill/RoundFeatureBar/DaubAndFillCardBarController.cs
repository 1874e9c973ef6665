using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar
{
    /// <summary>
    /// Published when a single card's bar completes; carries the card, its bar view and the bar id.
    /// </summary>
    internal class DaubAndFillCardBarCompletedEvent : IEvent
    {
        public readonly IBingoCard BingoCard;
        public readonly IDaubAndFillCardBarView CardBarView;
        /// <summary>
        /// Unlike the other fields this one is writable after construction.
        /// </summary>
        public int CardBarId;

        public DaubAndFillCardBarCompletedEvent(
            IDaubAndFillCardBarView cardBarView,
            IBingoCard bingoCard, int cardBarId)
        {
            CardBarView = cardBarView;
            BingoCard = bingoCard;
            CardBarId = cardBarId;
        }
    }
    /// <summary>
    /// Wraps the card bar event so the side bar can react to it as a distinct event type.
    /// </summary>
    internal class DaubAndFillCardBarCompletedForSideBarEvent : IEvent
    {
        public readonly DaubAndFillCardBarCompletedEvent CardBarEvent;

        public DaubAndFillCardBarCompletedForSideBarEvent(
            DaubAndFillCardBarCompletedEvent cardBarEvent)
        {
            CardBarEvent = cardBarEvent;
        }
    }
}
