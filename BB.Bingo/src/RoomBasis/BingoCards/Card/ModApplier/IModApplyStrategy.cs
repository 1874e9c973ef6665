/*
 * Has the same four members as IModApplier but is public. IModApplyStrategyFactory creates one
 * from a reference render node. Apply and revoke take an animated flag, collection does not, and
 * every async member takes a cancellation token.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

public interface IModApplyStrategy : IDisposable {
    Task ApplyAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token);
    Task RevokeAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token);
    Task CollectModAsync(ICardCellView cellView, CellModModel mod, CancellationToken token);
    void StopAllAnimations();
}
