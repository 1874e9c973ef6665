/*
 * Builds the action that animates showing a mod on a cell view. Unlike the collect factory it gets
 * no separate animation view; it is async, cancellable and returns an operation result.
 */
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

public interface ICellShowModAnimatorFactory {
    ModAnimatorFactoryPriority Priority { get; }

    Task<OperationResult<AbstractAction>> CreateAsync(ICardCellView cellView, CellModModel mod, ReferenceRenderNode renderNode, CancellationToken token);
}
