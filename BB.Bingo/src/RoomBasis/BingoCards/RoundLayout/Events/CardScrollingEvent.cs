/*
 * Single shared event dispatched downward whenever the mobile card scroll starts.
 */
using BB.Controllers;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout.Events
{
    internal class CardScrollingEvent : IEvent
    {
        private CardScrollingEvent()
        {
        }

        public static readonly IEvent Default = new CardScrollingEvent();
    }
}
