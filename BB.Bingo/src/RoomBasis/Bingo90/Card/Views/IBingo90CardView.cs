/*
 * Card view that also implements IXToGoNotificationCardView. It sets up cells from a list of
 * CellModel, darkens the card, plays a collection item animation and exposes a size for a single
 * card when not on mobile.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using Monosyne;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal interface IBingo90CardView : ICardView, IXToGoNotificationCardView
    {
        Size SingleCardNotMobileSize { get; }

        void SetupCells(IReadOnlyList<CellModel> cellModels);
        void ShowCollectionItemAchievedAnimation();
        void DarkenCard();
    }
}
