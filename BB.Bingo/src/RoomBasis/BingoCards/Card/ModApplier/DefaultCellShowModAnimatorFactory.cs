/*
 * Default-priority factory for the animation played when a modifier appears on a cell. It fetches
 * the modifier's show view asynchronously and passes it, with the "sound_show" id and the cell's
 * scale and visibility, to the shared cell animation factory. The result is a sequence that plays
 * that animation and then disposes the view. Cancellation of the lookup or of the token yields an
 * empty OperationResult.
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
using Core;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier
{
    using System.Threading;

    internal class DefaultCellShowModAnimatorFactory : ICellShowModAnimatorFactory
    {
        private readonly ICellModsViewFactory _cellModsFactory;
        private readonly ICellModAnimationsFactory _cellModAnimationsFactory;

        public DefaultCellShowModAnimatorFactory(
            ICellModsViewFactory cellModsFactory,
            ICellModAnimationsFactory cellModAnimationsFactory
        )
        {
            _cellModsFactory = cellModsFactory;
            _cellModAnimationsFactory = cellModAnimationsFactory;
        }

        public ModAnimatorFactoryPriority Priority => ModAnimatorFactoryPriority.Default;

        public async Task<OperationResult<AbstractAction>> CreateAsync(
            ICardCellView cellView, CellModModel mod, ReferenceRenderNode renderNode, CancellationToken token)
        {
            var res = await _cellModsFactory.GetShowViewAsync(mod.Type, token);
            // Either a cancelled lookup or a token cancelled by the time the await returns gives
            // an empty result with no action.
            if (res.IsCancelled || token.IsCancellationRequested) return new OperationResult<AbstractAction>();
            var animView = res.Result;
            
            var parameters = new ModAnimationParameters(cellView, "sound_show", cellView.LayoutScale, cellView.Visible);
            // The FuncAction after the animation disposes the view only once the animation
            // sequence has run to its end.
            return new OperationResult<AbstractAction>(
                new Sequence(
                    _cellModAnimationsFactory.CreateCellAnimationAction(animView, mod.Type, renderNode, parameters),
                    new FuncAction(animView.Dispose, true)
                )
            );
        }
    }
}
