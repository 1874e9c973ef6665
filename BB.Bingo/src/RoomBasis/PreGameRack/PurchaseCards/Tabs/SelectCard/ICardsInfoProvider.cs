/*
 * Produces an array of card purchase info for a requested number of cards.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard
{
    internal interface ICardsInfoProvider
    {
        PurchaseCardInfo[] GetCardsInfo(int cardsCount);
    }
}
