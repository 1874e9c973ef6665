/*
 * Builds the action that animates revoking a mod from a cell. Like the show factory it takes the
 * cell view, mod, render node and a token, is async, returns an operation result and carries a
 * Priority.
 */
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

public interface ICellRevokeModAnimatorFactory {
    ModAnimatorFactoryPriority Priority { get; }

    Task<OperationResult<AbstractAction>> CreateAsync(
        ICardCellView cellView,
        CellModModel mod,
        ReferenceRenderNode renderNode,
        CancellationToken token);
}
