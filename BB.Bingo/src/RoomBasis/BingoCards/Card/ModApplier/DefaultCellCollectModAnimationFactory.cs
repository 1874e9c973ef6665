/*
 * Default-priority factory for the collect animation of a cell modifier. Unlike the show and
 * revoke factories, it gets the animated view from the caller. It therefore builds the action at
 * once and returns an already completed task, passing the cell's layout scale and visibility with
 * the "sound_pick" sound id. The token is not used, and this factory adds no step that disposes
 * the view.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier
{
    using System.Threading;

    internal class DefaultCellCollectModAnimationFactory : ICellCollectModAnimationFactory
    {
        private readonly ICellModAnimationsFactory _cellModAnimationsFactory;

        public DefaultCellCollectModAnimationFactory(
            ICellModAnimationsFactory cellModAnimationsFactory
        )
        {
            _cellModAnimationsFactory = cellModAnimationsFactory;
        }

        public ModAnimatorFactoryPriority Priority => ModAnimatorFactoryPriority.Default;

        public Task<OperationResult<AbstractAction>> CreateAsync(
            ICardCellView cellView, IPlayableContentView animView,
            CellModModel mod, ReferenceRenderNode renderNode,
            CancellationToken token)
        {
            // The scale and visibility are read from the cell when CreateAsync runs, so the action
            // uses the values current at that moment.
            var parameters = new ModAnimationParameters(cellView, "sound_pick", cellView.LayoutScale, cellView.Visible);
            return Task.FromResult(new OperationResult<AbstractAction>(
                _cellModAnimationsFactory.CreateCellAnimationAction(animView, mod.Type, renderNode, parameters)
            ));
        }
    }
}
