/*
 * Builds an animation action for a mod view, given the modifier type, a reference render node and
 * animation parameters. Unlike the other mod factories it is synchronous.
 */
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

internal interface ICellModAnimationsFactory {
    AbstractAction CreateCellAnimationAction(
        IPlayableContentView modView,
        BingoModifiers mod,
        ReferenceRenderNode renderNode,
        ModAnimationParameters parameters);
}
