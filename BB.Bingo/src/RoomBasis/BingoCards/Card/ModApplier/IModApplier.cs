/*
 * Applies, revokes and collects mods on a cell view and can stop all running animations. Apply and
 * revoke take an animated flag; collecting has no such flag. Every async member takes a
 * cancellation token, and instances are disposable.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

internal interface IModApplier : IDisposable {
    Task ApplyAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token);
    Task RevokeAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token);
    Task CollectModAsync(ICardCellView cellView, CellModModel mod, CancellationToken token);
    void StopAllAnimations();
}
