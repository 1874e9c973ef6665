/*
 * Disposable factory that combines a CardCellModel and its view into an ICardCell.
 */
using System;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    internal interface ICardCellFactory : IDisposable
    {
        ICardCell Create(CardCellModel model, ICardCellView view);
    }
}
