/*
 * Applies a dauber to a given card cell; implementations are disposable.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using System;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;

internal interface IDaubApplier : IDisposable {
    void ApplyTo(ICardCell cell);
}
