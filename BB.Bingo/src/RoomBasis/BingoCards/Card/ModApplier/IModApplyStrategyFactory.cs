/*
 * Creates a mod apply strategy from a reference render node.
 */
using BB.Bingo.Common.Nodes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

internal interface IModApplyStrategyFactory {
    IModApplyStrategy Create(ReferenceRenderNode renderNode);
}
