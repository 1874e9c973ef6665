/*
 * Builds the action that animates collecting a mod from a cell, from the cell view, a playable
 * animation view, the mod and a reference render node. Creation is async and cancellable and
 * returns an operation result. Priority tells a FeatureMod factory apart from a Default one.
 */
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

public interface ICellCollectModAnimationFactory {
    ModAnimatorFactoryPriority Priority { get; }

    Task<OperationResult<AbstractAction>> CreateAsync(
        ICardCellView cellView,
        IPlayableContentView animView,
        CellModModel mod,
        ReferenceRenderNode renderNode,
        CancellationToken token);
}
