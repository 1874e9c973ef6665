/*
 * Plays the XP animation on a cell view and can stop running animations; disposable.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;

namespace BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;

internal interface IXpApplier : IDisposable {
    Task ApplyXpAnimationAsync(ICardCellView cellView);
    void StopAllAnimations();
}
